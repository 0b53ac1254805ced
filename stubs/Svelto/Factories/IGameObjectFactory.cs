// Stand-in for Svelto.Factories (outside framework): builds game objects by prefab name.
using UnityEngine;

namespace Svelto.Factories
{
    public interface IGameObjectFactory
    {
        GameObject Build(string prefabName);
    }
}
