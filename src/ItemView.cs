using UnityEngine;

/// <summary>
/// A HUD item for one cube of a machine: shows the share of its hit points the cube has left, in
/// percent.
/// </summary>
internal sealed class ItemView : MonoBehaviour
{
    public CubeEntity cube;
    public UILabel healthLabel;

    public CubeEntity GetCube()
    {
        return cube;
    }

    public void Refresh()
    {
        Show(cube.destroyedStage);
    }

    public void OnCubeDamaged(CubeEntity damagedCube, CubeDamageHandler.UpdateArgs args)
    {
        Show(args.health);
    }

    private void Show(int health)
    {
        healthLabel.text = Mathf.CeilToInt(100f * health / cube.aazn).ToString();
    }
}
