/// <summary>
/// Loads the level named by _levelName through LevelLoader when activated.
/// </summary>
public class ChangeLevelMenuAction : BaseMenuAction
{
    public string _levelName;

    public override void Activate()
    {
        LevelLoader.GetInstance().CleanLoadLevel(_levelName, string.Empty);
    }
}
