/// <summary>
/// LevelDBData.StoryType (DB/Scenes/LevelBasic "StoryType"): LEVEL_STORY marks a level whose
/// story prologue plays once before it.
/// </summary>
public enum StoryType
{
    LEVEL_STORY = 1
}
