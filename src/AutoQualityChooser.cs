using System.Collections.Generic;

/// <summary>
/// Chooses the graphics quality from the server's quality levels.
/// </summary>
internal sealed class AutoQualityChooser
{
    /// <summary>
    /// One quality level: its number and its multipliers by name.
    /// </summary>
    internal sealed class QualityLevelData
    {
        public int level;

        public readonly Dictionary<string, float> levelMults = new Dictionary<string, float>();
    }
}
