using UnityEngine;

/// <summary>
/// A crosshair sprite that moves with the spread: its transform (adkv), the sprite and the local
/// position it rests at (adkx).
/// </summary>
internal sealed class cag
{
    public readonly Transform adkv;
    public readonly UISprite sprite;
    public readonly Vector3 adkx;

    public cag(Transform transform, UISprite sprite, Vector3 restPosition)
    {
        adkv = transform;
        this.sprite = sprite;
        adkx = restPosition;
    }
}
