// Stand-in for Rewired's ControllerStatusChangedEventArgs: which controller was connected or
// disconnected.
namespace Rewired
{
    public sealed class ControllerStatusChangedEventArgs
    {
        public ControllerStatusChangedEventArgs(int controllerId, string name)
        {
            this.controllerId = controllerId;
            this.name = name;
        }

        public int controllerId { get; private set; }
        public string name { get; private set; }
    }
}
