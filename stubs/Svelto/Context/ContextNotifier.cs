// Stand-in for Svelto.Context (outside framework): the framework initialized and destroyed notices.
using System.Collections.Generic;

namespace Svelto.Context
{
    public interface IWaitForFrameworkInitialization
    {
        void OnFrameworkInitialized();
    }

    public interface IWaitForFrameworkDestruction
    {
        void OnFrameworkDestroyed();
    }

    public sealed class ContextNotifier
    {
        readonly List<IWaitForFrameworkInitialization> initialization = new List<IWaitForFrameworkInitialization>();
        readonly List<IWaitForFrameworkDestruction> destruction = new List<IWaitForFrameworkDestruction>();

        public void AddFrameworkInitializationListener(IWaitForFrameworkInitialization listener)
        {
            if (!initialization.Contains(listener)) initialization.Add(listener);
        }

        public void AddFrameworkDestructionListener(IWaitForFrameworkDestruction listener)
        {
            if (!destruction.Contains(listener)) destruction.Add(listener);
        }

        public void NotifyFrameworkInitialized()
        {
            foreach (IWaitForFrameworkInitialization listener in initialization.ToArray()) listener.OnFrameworkInitialized();
        }

        public void NotifyFrameworkDeinitialized()
        {
            foreach (IWaitForFrameworkDestruction listener in destruction.ToArray()) listener.OnFrameworkDestroyed();
        }
    }
}
