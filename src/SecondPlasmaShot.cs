/// <summary>
/// The settings of a plasma cannon's second shot, as its inspector sets them; the cannon keeps
/// them.
/// </summary>
[System.Serializable]
internal sealed class SecondPlasmaShot
{
}
