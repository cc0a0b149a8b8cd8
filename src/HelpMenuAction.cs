/// <summary>
/// Asks PlatformManager to open the platform help when activated.
/// </summary>
public class HelpMenuAction : BaseMenuAction
{
    public override void Activate()
    {
        PlatformManager.Instance.OpenHelp();
    }
}
