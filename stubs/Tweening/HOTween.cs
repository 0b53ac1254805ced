// Stand-in for HOTween's entry point: To makes a tween that starts at once, and the running tweens
// move on once a frame, driven by an updater object it puts in the scene (made again after the
// scene is emptied, dropping the tweens of the old scene).
using System.Collections.Generic;
using UnityEngine;

namespace Holoville.HOTween
{
    public static class HOTween
    {
        static readonly List<Tween> running = new List<Tween>();
        static HOTweenUpdater updater;

        public static Tweener To(object target, float duration, TweenParms parms)
        {
            Tweener tween = new Tweener(target, duration, parms);
            Run(tween);
            return tween;
        }

        internal static void Run(Tween tween)
        {
            if (updater == null)
            {
                running.Clear();
                updater = new GameObject("HOTween").AddComponent<HOTweenUpdater>();
            }
            tween.killed = false;
            if (!running.Contains(tween))
                running.Add(tween);
        }

        internal static void Stop(Tween tween)
        {
            running.Remove(tween);
        }

        internal static void Update(float deltaTime)
        {
            foreach (Tween tween in running.ToArray())
            {
                if (tween.killed || !tween.Step(deltaTime))
                    continue;
                running.Remove(tween);
                tween.Complete();
            }
        }
    }
}
