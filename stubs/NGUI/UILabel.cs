// Stand-in for NGUI's UILabel: a text label (no drawing).
using UnityEngine;

public class UILabel : MonoBehaviour
{
    public string text { get; set; } = string.Empty;
}
