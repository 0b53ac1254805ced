// Stand-in for Svelto.ES.Legacy (outside framework): engines, components and the engines root that
// hands each component to the engines that accept its type.
using System;
using System.Collections.Generic;

namespace Svelto.ES.Legacy
{
    public interface IComponent { }

    public interface IEngine
    {
        Type[] AcceptedComponents();
        void Add(IComponent component);
        void Remove(IComponent component);
    }

    public sealed class EnginesRoot
    {
        readonly List<IEngine> engines = new List<IEngine>();
        readonly List<IComponent> components = new List<IComponent>();

        /// <summary>The engine also gets the components already added that it accepts.</summary>
        public void AddEngine(IEngine engine)
        {
            engines.Add(engine);
            foreach (IComponent component in components)
                if (Accepts(engine, component)) engine.Add(component);
        }

        public void AddComponent(IComponent component)
        {
            components.Add(component);
            foreach (IEngine engine in engines.ToArray())
                if (Accepts(engine, component)) engine.Add(component);
        }

        public void RemoveComponent(IComponent component)
        {
            if (!components.Remove(component)) return;
            foreach (IEngine engine in engines.ToArray())
                if (Accepts(engine, component)) engine.Remove(component);
        }

        static bool Accepts(IEngine engine, IComponent component)
        {
            foreach (Type type in engine.AcceptedComponents())
                if (type.IsInstanceOfType(component)) return true;
            return false;
        }
    }
}
