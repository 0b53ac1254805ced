// Stand-in for UnityEngine.MonoBehaviour: a script whose lifecycle methods and coroutines the
// frame loop (FrameLoop) drives.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, enableCalled, started;
        internal readonly List<Coroutine> coroutines = new List<Coroutine>();

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine c = new Coroutine(this, routine);
            coroutines.Add(c);
            c.Step();
            return c;
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null) routine.done = true;
        }

        public void StopCoroutine(IEnumerator routine)
        {
            foreach (Coroutine c in coroutines)
                if (c.routine == routine) c.done = true;
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine c in coroutines) c.done = true;
            coroutines.Clear();
        }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class WaitForFixedUpdate : YieldInstruction { }

    /// <summary>A running coroutine: stepped once a frame after Update, waiting on what it yielded.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;
        internal bool done;
        int resumeFrame;
        float resumeTime;
        Coroutine waitingFor;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }

        internal void Step()
        {
            if (done) return;
            if (Time.frameCount < resumeFrame || Time.time < resumeTime) return;
            if (waitingFor != null && !waitingFor.done) return;
            waitingFor = null;
            try
            {
                if (!routine.MoveNext())
                {
                    done = true;
                    return;
                }
            }
            catch (System.Exception e)
            {
                done = true;
                Debug.LogException(e);
                return;
            }
            object current = routine.Current;
            // WaitForEndOfFrame and WaitForFixedUpdate also wait for the next frame's Update;
            // Unity resumes them at this frame's end or after the next FixedUpdate.
            resumeFrame = Time.frameCount + 1;
            if (current is WaitForSeconds wait)
                resumeTime = Time.time + wait.seconds;
            else if (current is Coroutine other)
                waitingFor = other;
            else if (current is IEnumerator nested)
                waitingFor = owner.StartCoroutine(nested);
        }
    }
}
