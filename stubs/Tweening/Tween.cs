// Stand-in for what HOTween's tweens and sequences share: run by HOTween once a frame until done
// or killed.
namespace Holoville.HOTween
{
    public abstract class Tween
    {
        internal bool killed;

        /// <summary>Moves on by that many seconds; true once at the end.</summary>
        internal abstract bool Step(float deltaTime);

        internal virtual void Complete()
        {
        }

        public void Play()
        {
            HOTween.Run(this);
        }

        public void Kill()
        {
            killed = true;
            HOTween.Stop(this);
        }
    }
}
