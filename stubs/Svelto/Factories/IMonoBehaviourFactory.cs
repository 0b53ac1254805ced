// Stand-in for Svelto.Factories (outside framework): builds MonoBehaviours with their
// dependencies filled.
using System;
using UnityEngine;

namespace Svelto.Factories
{
    public interface IMonoBehaviourFactory
    {
        M Build<M>(Func<M> constructor) where M : MonoBehaviour;
    }
}
