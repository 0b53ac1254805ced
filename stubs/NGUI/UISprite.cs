// Stand-in for NGUI's UISprite: a sprite with a tint colour, an alpha and the share of it that is
// filled, from 0 to 1 (no drawing).
using UnityEngine;

public class UISprite : MonoBehaviour
{
    public Color color = new Color(1f, 1f, 1f, 1f);
    private float fill = 1f;

    public float fillAmount
    {
        get { return fill; }
        set { fill = Mathf.Clamp01(value); }
    }

    /// <summary>The colour's alpha.</summary>
    public float alpha
    {
        get { return color.a; }
        set { color.a = value; }
    }
}
