// Stand-in for Svelto.Ticker (outside framework): tickable contracts and the behaviour that ticks
// them from Unity's Update, FixedUpdate and LateUpdate.
using System.Collections.Generic;
using UnityEngine;

namespace Svelto.Ticker
{
    public interface ITickableBase { }

    public interface ITickable : ITickableBase
    {
        void Tick(float deltaSec);
    }

    public interface ILateTickable : ITickableBase
    {
        void LateTick(float deltaSec);
    }

    public interface IPhysicallyTickable : ITickableBase
    {
        void PhysicsTick(float deltaSec);
    }

    public interface ITicker
    {
        void Add(ITickableBase tickable);
        void Remove(ITickableBase tickable);
    }

    public sealed class TickBehaviour : MonoBehaviour
    {
        readonly List<ITickable> ticked = new List<ITickable>();
        readonly List<IPhysicallyTickable> physics = new List<IPhysicallyTickable>();
        readonly List<ILateTickable> late = new List<ILateTickable>();

        public void Add(ITickable tickable) { ticked.Add(tickable); }
        public void AddPhysic(IPhysicallyTickable tickable) { physics.Add(tickable); }
        public void AddLate(ILateTickable tickable) { late.Add(tickable); }
        public void Remove(ITickable tickable) { ticked.Remove(tickable); }
        public void RemovePhysic(IPhysicallyTickable tickable) { physics.Remove(tickable); }
        public void RemoveLate(ILateTickable tickable) { late.Remove(tickable); }

        void Update()
        {
            foreach (ITickable t in ticked.ToArray()) t.Tick(Time.deltaTime);
        }

        void FixedUpdate()
        {
            foreach (IPhysicallyTickable t in physics.ToArray()) t.PhysicsTick(Time.fixedDeltaTime);
        }

        void LateUpdate()
        {
            foreach (ILateTickable t in late.ToArray()) t.LateTick(Time.deltaTime);
        }
    }
}
