// Stand-in for HOTween's Sequence: plays its tweens one after another, calling its update
// callback on every step and its complete callback when the last tween ends (not when killed).
using System.Collections.Generic;

namespace Holoville.HOTween
{
    public sealed class Sequence : Tween
    {
        readonly SequenceParms parms;
        readonly List<Tweener> tweens = new List<Tweener>();
        int current;

        public Sequence(SequenceParms parms)
        {
            this.parms = parms;
        }

        public void Append(Tweener tween)
        {
            HOTween.Stop(tween);
            tweens.Add(tween);
        }

        internal override bool Step(float deltaTime)
        {
            if (current < tweens.Count && tweens[current].Step(deltaTime))
                current++;
            if (parms.onUpdate != null)
                parms.onUpdate();
            return current >= tweens.Count;
        }

        internal override void Complete()
        {
            if (parms.onComplete != null)
                parms.onComplete();
        }
    }
}
