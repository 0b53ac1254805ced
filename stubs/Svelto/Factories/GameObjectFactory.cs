// Stand-in for Svelto.Factories' game object factory: builds a copy of the prefab registered under
// a name, or a blank object of that name when none is.
using System.Collections.Generic;
using UnityEngine;

namespace Svelto.Factories
{
    public sealed class GameObjectFactory : IGameObjectFactory
    {
        readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

        public void RegisterPrefab(GameObject prefab, string prefabName)
        {
            prefabs[prefabName] = prefab;
        }

        public GameObject Build(string prefabName)
        {
            GameObject prefab;
            if (prefabs.TryGetValue(prefabName, out prefab)) return Object.Instantiate(prefab);
            return new GameObject(prefabName);
        }
    }
}
