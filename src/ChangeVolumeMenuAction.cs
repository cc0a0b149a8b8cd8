/*
 * Each left or right cycle adds or takes away _step on the volume that _slider picks, through a
 * ref into the save options, clamps it to 0 to 1, applies the audio settings, writes the save file
 * and shows the result as a percentage in the row's Text, which is also refreshed whenever the row
 * is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Steps the slider's volume up or down within 0 to 1, applies it at once and writes the options.
/// </summary>
public class ChangeVolumeMenuAction : BaseMenuAction
{
    public SoundSlider _slider = SoundSlider.MASTER;
    /// <summary>
    /// From 0, nine right steps reach 0.9999, shown as 100%; from 0.5, one right step gives 0.6111,
    /// shown as 61%.
    /// </summary>
    public float _step = 0.1111f;

    private Text _uiText = null;

    protected override void Awake()
    {
        base.Awake();

        _uiText = GetComponentInChildren<Text>();
    }

    private void OnEnable()
    {
        UpdateText();
    }

    public override void CycleRight()
    {
        ChangeVolume(_step);
        base.CycleRight();
    }

    public override void CycleLeft()
    {
        ChangeVolume(-_step);
        base.CycleLeft();
    }

    private void ChangeVolume(float change)
    {
        SaveOptions options = SaveManager.GetInstance().saveOptions;
        Volume(options) = Mathf.Clamp01(Volume(options) + change);
        options.ApplyAudioSettings();
        SaveManager.GetInstance().SaveGameFile(true);
        UpdateText();
    }

    /// <summary>
    /// The ref lets one switch serve both reading and writing; any slider value other than MUSIC,
    /// SFX or AMBIENCE falls to the master volume.
    /// </summary>
    private ref float Volume(SaveOptions options)
    {
        switch (_slider)
        {
            case SoundSlider.MUSIC:
                return ref options.musicVolume;
            case SoundSlider.SFX:
                return ref options.SFXVolume;
            case SoundSlider.AMBIENCE:
                return ref options.AmbienceVolume;
            default:
                return ref options.masterVolume;
        }
    }

    private void UpdateText()
    {
        _uiText.text = Mathf.RoundToInt(Volume(SaveManager.GetInstance().saveOptions) * 100f) + "%";
    }
}
