using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Lets the player pick from Screen.resolutions; the chosen value is read through resolution and is
/// not applied here.
/// </summary>
public class ChangeResolutionMenuAction : BaseMenuAction
{
    private Text _uiText = null;
    private Resolution _usedResolution;

    public Resolution resolution
    {
        get { return _usedResolution; }
    }

    protected override void Awake()
    {
        base.Awake();

        _uiText = GetComponentInChildren<Text>();
    }

    protected override void Start()
    {
        base.Start();

        _uiText.text = GetResolutionString();
    }

    private void OnEnable()
    {
        // Restarts from the current screen size each time the menu opens.
        _usedResolution = new Resolution();
        _usedResolution.width = Screen.width;
        _usedResolution.height = Screen.height;
        _uiText.text = GetResolutionString();
    }

    public override void Activate()
    {
    }

    public override void CycleRight()
    {
        bool foundRes = false;
        // The loop stops one short of the end so i + 1 stays in range. The same size listed at other
        // refresh rates is passed over, so the step lands on the next size. At the last size nothing
        // matches and the fallback keeps the last entry.
        for (int i = 0; i < Screen.resolutions.Length - 1; ++i)
        {
            if (Screen.resolutions[i].width == _usedResolution.width
                && Screen.resolutions[i].height == _usedResolution.height
                && (Screen.resolutions[i + 1].width != _usedResolution.width || Screen.resolutions[i + 1].height != _usedResolution.height))
            {
                foundRes = true;
                _usedResolution = Screen.resolutions[i + 1];
                _uiText.text = GetResolutionString();
                base.CycleRight();
                break;
            }
        }

        if (!foundRes)
        {
            // A size missing from the list, or already at the end, snaps to the largest entry. The
            // cycle sound plays only on a real step.
            _usedResolution = Screen.resolutions[Screen.resolutions.Length - 1];
            _uiText.text = GetResolutionString();
        }
    }

    public override void CycleLeft()
    {
        bool foundRes = false;
        // Mirror of CycleRight: the loop stops above 0 so i - 1 stays in range, the same size at
        // other refresh rates is passed over, and an unknown or first size snaps to entry 0.
        for (int i = Screen.resolutions.Length - 1; i > 0; --i)
        {
            if (Screen.resolutions[i].width == _usedResolution.width
                && Screen.resolutions[i].height == _usedResolution.height
                && (Screen.resolutions[i - 1].width != _usedResolution.width || Screen.resolutions[i - 1].height != _usedResolution.height))
            {
                foundRes = true;
                _usedResolution = Screen.resolutions[i - 1];
                _uiText.text = GetResolutionString();
                base.CycleLeft();
                break;
            }
        }

        if (!foundRes)
        {
            _usedResolution = Screen.resolutions[0];
            _uiText.text = GetResolutionString();
        }
    }

    private string GetResolutionString()
    {
        return _usedResolution.width.ToString() + "x" + _usedResolution.height.ToString();
    }
}
