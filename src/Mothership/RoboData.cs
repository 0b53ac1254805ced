namespace Mothership
{
    /// <summary>
    /// The current robot's standing: its level and its rank.
    /// </summary>
    internal sealed class RoboData
    {
        private int _level;
        private int _rank;

        public void GetLevel(out int level)
        {
            level = _level;
        }

        public void GetRank(out int rank)
        {
            rank = _rank;
        }
    }
}
