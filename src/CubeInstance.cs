using UnityEngine;

/// <summary>
/// Marks the root object of one cube of a machine. A type's template holds the two prefabs its
/// cubes are made from: the one for the garage editor and the one for the simulation.
/// </summary>
internal sealed class CubeInstance : MonoBehaviour
{
    public GameObject simulationCube;
    public GameObject editorCube;

    /// <summary>
    /// A cube made from a template keeps the template's prefabs.
    /// </summary>
    public void Init(CubeInstance template)
    {
        simulationCube = template.simulationCube;
        editorCube = template.editorCube;
    }
}
