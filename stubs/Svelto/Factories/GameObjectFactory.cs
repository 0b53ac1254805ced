// Stand-in for Svelto.Factories' game object factory (outside framework): builds an active copy
// of the prefab registered under a name, or a blank placeholder of that name when none is; a
// prefab given as an object is copied, active too (prefabs here wait inactive as assets).
using System.Collections.Generic;
using UnityEngine;

namespace Svelto.Factories
{
    public sealed class GameObjectFactory : IGameObjectFactory
    {
        readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

        /// <summary>
        /// Plays the asset database's part: the prefab is known by its object's name, and kept
        /// inactive as an asset that does not run.
        /// </summary>
        public void RegisterPrefab(GameObject prefab)
        {
            prefab.SetActive(false);
            prefabs[prefab.name] = prefab;
        }

        public GameObject Build(string prefabName)
        {
            GameObject prefab;
            if (!prefabs.TryGetValue(prefabName, out prefab)) return new GameObject(prefabName);
            GameObject copy = Object.Instantiate(prefab);
            copy.name = prefabName;
            copy.SetActive(true);
            return copy;
        }

        public GameObject Build(GameObject prefab)
        {
            GameObject copy = Object.Instantiate(prefab);
            copy.SetActive(true);
            return copy;
        }
    }
}
