// Stand-in for Rewired's ReInput: the players, the input map (actions and their categories) and
// the controller connection notices, all set by the host or a test.
using System;
using System.Collections.Generic;

namespace Rewired
{
    public static class ReInput
    {
        public static PlayerHelper players { get; } = new PlayerHelper();
        public static MappingHelper mapping { get; } = new MappingHelper();

        public static event Action<ControllerStatusChangedEventArgs> ControllerConnectedEvent;
        public static event Action<ControllerStatusChangedEventArgs> ControllerDisconnectedEvent;

        public static void NotifyControllerConnected(ControllerStatusChangedEventArgs args)
        {
            if (ControllerConnectedEvent != null) ControllerConnectedEvent(args);
        }

        public static void NotifyControllerDisconnected(ControllerStatusChangedEventArgs args)
        {
            if (ControllerDisconnectedEvent != null) ControllerDisconnectedEvent(args);
        }

        public sealed class PlayerHelper
        {
            readonly Dictionary<int, Player> byId = new Dictionary<int, Player>();

            public Player GetPlayer(int playerId)
            {
                Player player;
                // Any id gives a player, made on first request, unlike Rewired, which knows only
                // its configured players.
                if (!byId.TryGetValue(playerId, out player))
                    byId[playerId] = player = new Player(playerId);
                return player;
            }
        }

        public sealed class MappingHelper
        {
            readonly List<InputCategory> categories = new List<InputCategory>();
            readonly Dictionary<string, InputAction> actions = new Dictionary<string, InputAction>();

            public IList<InputCategory> ActionCategories { get { return categories; } }

            public void AddActionCategory(InputCategory category) { categories.Add(category); }

            public void AddAction(InputAction action) { actions[action.name] = action; }

            /// <summary>Null for a name the map does not hold.</summary>
            public InputAction GetAction(string actionName)
            {
                InputAction action;
                return actions.TryGetValue(actionName, out action) ? action : null;
            }

            public int GetActionId(string actionName)
            {
                InputAction action = GetAction(actionName);
                return action != null ? action.id : -1;
            }
        }
    }
}
