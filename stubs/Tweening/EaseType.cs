// Stand-in for HOTween's ease curves: the ones the game names.
namespace Holoville.HOTween
{
    public enum EaseType
    {
        EaseOutSine,
        EaseInSine
    }
}
