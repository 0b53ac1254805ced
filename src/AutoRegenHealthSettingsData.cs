/// <summary>
/// The auto-regeneration health settings, as the server sends them.
/// </summary>
internal sealed class AutoRegenHealthSettingsData
{
    public readonly byte[] data;

    public AutoRegenHealthSettingsData(byte[] data)
    {
        this.data = data;
    }
}
