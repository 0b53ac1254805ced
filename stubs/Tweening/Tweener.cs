// Stand-in for HOTween's Tweener: moves one Vector3 or float property of its target from the value
// it has when the tween starts to the end value over the duration, along the ease curve.
using System;
using System.Reflection;
using UnityEngine;

namespace Holoville.HOTween
{
    public sealed class Tweener : Tween
    {
        readonly object target;
        readonly float duration;
        readonly PropertyInfo property;
        readonly object endValue;
        readonly EaseType ease;
        object startValue;
        float elapsed;
        bool started;

        internal Tweener(object target, float duration, TweenParms parms)
        {
            this.target = target;
            this.duration = duration;
            property = target.GetType().GetProperty(parms.property);
            endValue = parms.endValue;
            ease = parms.ease;
        }

        internal override bool Step(float deltaTime)
        {
            if (!started)
            {
                started = true;
                startValue = property.GetValue(target);
            }
            elapsed += deltaTime;
            float t = duration > 0f ? Mathf.Min(elapsed / duration, 1f) : 1f;
            if (startValue is float)
                property.SetValue(target, Mathf.Lerp((float)startValue, Convert.ToSingle(endValue), Eased(t)));
            else
                property.SetValue(target, Vector3.Lerp((Vector3)startValue, (Vector3)endValue, Eased(t)));
            return t >= 1f;
        }

        float Eased(float t)
        {
            // EaseOutSine: fast at first, slowing into the end value; EaseInSine: the other way.
            if (ease == EaseType.EaseInSine)
                return 1f - (float)Math.Cos(t * Math.PI / 2);
            return (float)Math.Sin(t * Math.PI / 2);
        }
    }
}
