/// <summary>
/// The movement settings a leg shares with its machine.
/// </summary>
internal sealed class LegMovement
{
    public float maxSpeed = 1f;

    public float GetMaxSpeed()
    {
        return maxSpeed;
    }
}
