/// <summary>
/// Forces a user sign-out through PlatformManager, but only once the save game is ready.
/// </summary>
public class ChangeUserMenuAction : BaseMenuAction
{
    public override void Activate()
    {
        if (SaveManager.GetInstance().isSaveGameReady)
        {
            PlatformManager.Instance.ForceUserSignOut();
        }
    }
}
