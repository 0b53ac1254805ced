// Stand-in for Fabric's EventAction (audio middleware): what a posted event asks for.
namespace Fabric
{
    public enum EventAction
    {
        PlaySound
    }
}
