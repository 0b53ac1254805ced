// Stand-in for Svelto.Factories (outside framework): no prefabs are loaded here, so a prefab asked
// for by name is a new empty object of that name; one given as an object is copied.
using UnityEngine;

namespace Svelto.Factories
{
    public sealed class GameObjectFactory : IGameObjectFactory
    {
        public GameObject Build(string prefabName)
        {
            return new GameObject(prefabName);
        }

        public GameObject Build(GameObject prefab)
        {
            return Object.Instantiate(prefab);
        }
    }
}
