// Stand-in for Svelto.Factories' MonoBehaviour factory (outside framework): the behaviour the
// constructor makes gets its [Inject] members from the container.
using System;
using Svelto.IoC;
using UnityEngine;

namespace Svelto.Factories
{
    public sealed class MonoBehaviourFactory : IMonoBehaviourFactory
    {
        readonly IContainer container;

        public MonoBehaviourFactory(IContainer container)
        {
            this.container = container;
        }

        public M Build<M>(Func<M> constructor) where M : MonoBehaviour
        {
            M behaviour = constructor();
            container.Inject(behaviour);
            return behaviour;
        }
    }
}
