// Stand-in for HOTween's ease curves: the one the game names.
namespace Holoville.HOTween
{
    public enum EaseType
    {
        EaseOutSine
    }
}
