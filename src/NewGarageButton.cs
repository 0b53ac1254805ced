/*
 * Carries an inspector-assigned array of UILabel references for other scripts to read.
 */
using UnityEngine;

public sealed class NewGarageButton : MonoBehaviour
{
    public UILabel[] newGaragePriceLabel;
}
