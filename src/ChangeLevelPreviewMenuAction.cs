using System.Collections.Generic;

/// <summary>
/// Sets up a preview save, health and god powers, before the level is loaded.
/// </summary>
public class ChangeLevelPreviewMenuAction : ChangeLevelMenuAction
{
    public float _playerHealth;
    public List<GodPowerType> _godPowers = new List<GodPowerType>();

    public override void Activate()
    {
        SaveManager.GetInstance().currentSaveGame.characterHealth = _playerHealth;
        // Max health is copied from the save value just set.
        JotunUtil.PlayerPawn.maxHealth = SaveManager.GetInstance().currentSaveGame.characterHealth;

        // Hack to disable intro video in the Nature_Draugr level
        SaveManager.GetInstance().currentSaveGame.AddFlag(JotunFlag.INTRO_DONE, false);

        // Wipe Forge Powers then restore ones specific to this preview
        SaveManager.GetInstance().currentSaveGame.availablePowers.Clear();
        foreach (GodPowerType power in _godPowers)
        {
            SaveManager.GetInstance().currentSaveGame.AddGodPowerCharge(power);
        }

        // The base loads the level last, after the save has been changed.
        base.Activate();
    }
}
