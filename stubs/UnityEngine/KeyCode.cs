// Stand-in for UnityEngine.KeyCode: the keyboard keys.
namespace UnityEngine
{
    public enum KeyCode
    {
        None,
        Tab,
        Return,
        Escape,
        Space
    }
}
