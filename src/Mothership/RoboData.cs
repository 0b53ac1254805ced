using Svelto.IoC;

namespace Mothership
{
    /// <summary>
    /// The current robot's standing: its level and its rank. The rank is the current garage slot's
    /// robot tier as the slot list gave it (0 until the list holds the slot); nothing in this part
    /// gives the level.
    /// </summary>
    internal sealed class RoboData
    {
        private int _level;

        [Inject]
        internal GarageModel Garage { private get; set; }

        public void GetLevel(out int level)
        {
            level = _level;
        }

        public void GetRank(out int rank)
        {
            GarageSlotData slot;
            rank = GameState.adlo.TryGetValue(Garage.dvt(), out slot) ? (int)slot.robotTier : 0;
        }
    }
}
