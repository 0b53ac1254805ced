// Stand-in for the analytics SDK's settings asset: the build the client reports. The editor sets
// it in the real client; here the host or a test does.
public static class GameAssets
{
    public static readonly Settings SettingsGA = new Settings();

    public class Settings
    {
        public string Build = string.Empty;
    }
}
