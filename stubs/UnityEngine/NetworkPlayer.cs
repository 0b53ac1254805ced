// Stand-in for UnityEngine.NetworkPlayer (legacy networking): a peer of the game, by its number
// (the server is 0).
namespace UnityEngine
{
    public struct NetworkPlayer
    {
        private readonly int index;

        public NetworkPlayer(int index)
        {
            this.index = index;
        }

        public override string ToString()
        {
            return index.ToString();
        }
    }
}
