using System.Collections.Generic;

/// <summary>
/// The graphics quality levels; those below zero are kept apart.
/// </summary>
internal sealed class QualityLevelsData
{
    public List<AutoQualityChooser.QualityLevelData> levels;

    public List<AutoQualityChooser.QualityLevelData> negativeLevels;
}
