// Stand-in for HOTween's tween settings: the property to move, its end value and the ease.
namespace Holoville.HOTween
{
    public sealed class TweenParms
    {
        internal string property;
        internal object endValue;
        internal EaseType ease;

        public TweenParms Prop(string propertyName, object value)
        {
            property = propertyName;
            endValue = value;
            return this;
        }

        public TweenParms Ease(EaseType easeType)
        {
            ease = easeType;
            return this;
        }
    }
}
