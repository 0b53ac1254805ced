// Stand-in for HOTween's Tweener: moves one Vector3 property of its target from the value it has
// when the tween starts to the end value over the duration, along the ease curve.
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
        readonly Vector3 endValue;
        readonly EaseType ease;
        Vector3 startValue;
        float elapsed;
        bool started;

        internal Tweener(object target, float duration, TweenParms parms)
        {
            this.target = target;
            this.duration = duration;
            property = target.GetType().GetProperty(parms.property);
            endValue = (Vector3)parms.endValue;
            ease = parms.ease;
        }

        internal override bool Step(float deltaTime)
        {
            if (!started)
            {
                started = true;
                startValue = (Vector3)property.GetValue(target);
            }
            elapsed += deltaTime;
            float t = duration > 0f ? Mathf.Min(elapsed / duration, 1f) : 1f;
            property.SetValue(target, Vector3.Lerp(startValue, endValue, Eased(t)));
            return t >= 1f;
        }

        float Eased(float t)
        {
            // EaseOutSine: fast at first, slowing into the end value.
            return (float)Math.Sin(t * Math.PI / 2);
        }
    }
}
