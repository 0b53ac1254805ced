// Stand-in for Svelto.Factories' game object factory (outside framework): builds an object from
// the prefab registered under that name (an active copy), or an empty object of that name when
// none is registered.
using System.Collections.Generic;
using UnityEngine;

namespace Svelto.Factories
{
    public sealed class GameObjectFactory : IGameObjectFactory
    {
        private readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

        /// <summary>The prefab is kept inactive, as an asset that does not run.</summary>
        public void RegisterPrefab(GameObject prefab)
        {
            prefab.SetActive(false);
            prefabs[prefab.name] = prefab;
        }

        public GameObject Build(string prefabName)
        {
            GameObject prefab;
            if (!prefabs.TryGetValue(prefabName, out prefab))
                return new GameObject(prefabName);
            GameObject copy = Object.Instantiate(prefab);
            copy.SetActive(true);
            return copy;
        }
    }
}
