using UnityEngine;

namespace Mothership
{
    /// <summary>
    /// The mode picker's panel. Its children, in order, are the modes battle online, classic, pit
    /// and ranked; each holds the mode's button, then the overlay that covers a mode that cannot
    /// be entered, with a label giving the reason (the state's name, looked up in the string
    /// table).
    /// </summary>
    internal sealed class EnterPlanetDialogue : PanelView
    {
        private static readonly GameModeAvailabilityState[] DisabledStates =
        {
            GameModeAvailabilityState.MegabotCpuTooLow,
            GameModeAvailabilityState.MegabotNotAllowed,
            GameModeAvailabilityState.RankingTooLowLocked
        };

        private GameModeStatusView[] _modes;

        public void SetBattleOnlineAvailability(GameModeAvailabilityState state)
        {
            Mode(0).Refresh(state);
        }

        public void SetClassicModeAvailability(GameModeAvailabilityState state)
        {
            Mode(1).Refresh(state);
        }

        public void SetPitModeAvailability(GameModeAvailabilityState state)
        {
            Mode(2).Refresh(state);
        }

        public void SetRankedModeAvailability(GameModeAvailabilityState state)
        {
            Mode(3).Refresh(state);
        }

        private GameModeStatusView Mode(int index)
        {
            if (_modes == null)
            {
                _modes = new GameModeStatusView[transform.childCount];
                for (int i = 0; i < _modes.Length; i++)
                {
                    Transform mode = transform.GetChild(i);
                    GameObject overlay = mode.GetChild(1).gameObject;
                    _modes[i] = new GameModeStatusView(new[] { mode.GetChild(0).GetComponent<UIButton>() }, overlay, overlay.GetComponent<UILabel>());
                    foreach (GameModeAvailabilityState state in DisabledStates)
                        _modes[i].AddStateMessage(state, state.ToString());
                }
            }
            return _modes[index];
        }
    }
}
