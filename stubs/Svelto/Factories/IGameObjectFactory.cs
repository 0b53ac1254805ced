// Stand-in for Svelto.Factories (outside framework): builds game objects by prefab name or from a
// prefab.
using UnityEngine;

namespace Svelto.Factories
{
    public interface IGameObjectFactory
    {
        GameObject Build(string prefabName);

        GameObject Build(GameObject prefab);
    }
}
