// Stand-in for Svelto.Observer (outside framework): a signal that tells its observers when it is
// dispatched.
using System;

namespace Svelto.Observer
{
    public class Observable
    {
        public event Action Notify;

        public void Dispatch()
        {
            if (Notify != null) Notify();
        }
    }
}
