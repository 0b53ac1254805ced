using UnityEngine;

/// <summary>
/// Starts the game over, as reloading its first scene would: every object of the running scene is
/// destroyed and the composition root starts again on a new object.
/// </summary>
internal static class GameRestarter
{
    public static void Restart()
    {
        foreach (GameObject sceneObject in Object.FindObjectsOfType<GameObject>())
        {
            if (sceneObject.transform.parent == null)
                Object.Destroy(sceneObject);
        }
        new GameObject("Main").AddComponent<Main>();
    }
}
