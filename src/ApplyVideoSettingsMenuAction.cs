using UnityEngine;

/// <summary>
/// The video menu's confirm or back step: copies the video rows' values into the save options,
/// applies them and writes the options.
/// </summary>
public class ApplyVideoSettingsMenuAction : BaseMenuAction
{
    public ChangeResolutionMenuAction _resolutionAction;
    public ChangeScreenModeMenuAction _screenModeAction;
    public ChangeVSyncMenuAction _vsyncAction;
    public ChangeTextureQualityMenuAction _textureQualityAction;

    public override void Activate()
    {
        SaveOptions options = SaveManager.GetInstance().saveOptions;
        options.screenWidth = _resolutionAction.resolution.width;
        options.screenHeight = _resolutionAction.resolution.height;
        options.refreshRate = _resolutionAction.resolution.refreshRate;
        options.fullScreenEnabled = _screenModeAction.isFullScreen;
        options.vsyncEnabled = _vsyncAction.isEnabled;
        options.useHalfSizeTexture = _textureQualityAction.useHalfSizeTexture;
        options.ApplyVideoSettings(true);
        SaveManager.GetInstance().SaveGameFile(true);
    }
}
