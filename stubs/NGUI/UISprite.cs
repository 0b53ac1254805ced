// Stand-in for NGUI's UISprite: a sprite with a tint colour and an alpha (no drawing).
using UnityEngine;

public class UISprite : MonoBehaviour
{
    public Color color = new Color(1f, 1f, 1f, 1f);

    /// <summary>How much of a filled sprite shows, from 0 to 1.</summary>
    public float fillAmount = 1f;

    /// <summary>The colour's alpha.</summary>
    public float alpha
    {
        get { return color.a; }
        set { color.a = value; }
    }
}
