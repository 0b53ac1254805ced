// Stand-in for Fabric's EventAction (audio middleware): what a posted event asks of its sound.
namespace Fabric
{
    public enum EventAction
    {
        PlaySound,
        StopSound
    }
}
