// Stand-in for Fabric's FabricManager (audio middleware): keeps the language the voice-over and
// localized audio would be played in.
namespace Fabric
{
    public sealed class FabricManager
    {
        public static FabricManager Instance { get; } = new FabricManager();

        public string Language { get; private set; }

        public bool SetLanguageByName(string language)
        {
            Language = language;
            return true;
        }
    }
}
