using UnityEngine;

/// <summary>
/// Keeps the spread of the weapon on its object up to date every frame.
/// </summary>
internal sealed class WeaponAccuracyTracker : MonoBehaviour
{
    internal WeaponAccuracyCalculator calculator { get; private set; }

    void Start()
    {
        calculator = new WeaponAccuracyCalculator(this);
        calculator.BindWeapon();
    }

    void Update()
    {
        calculator.UpdateAccuracy();
    }
}
