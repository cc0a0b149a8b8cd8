/*
 * Holds a fullscreen-or-windowed choice, exposed as isFullScreen, and does not apply it here. The
 * choice is reset from Screen.fullScreen at Start and on every enable, so an unapplied toggle is
 * replaced by the current mode when the menu reopens.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChangeScreenModeMenuAction : BaseMenuAction
{
    private Text _uiText = null;
    private bool _isFullscreen;

    public bool isFullScreen
    {
        get { return _isFullscreen; }
    }

    protected override void Awake()
    {
        base.Awake();

        _uiText = GetComponentInChildren<Text>();
    }

    protected override void Start()
    {
        base.Start();

        _isFullscreen = Screen.fullScreen;
        UpdateText();
    }

    private void OnEnable()
    {
        _isFullscreen = Screen.fullScreen;
        UpdateText();
    }

    public override void Activate()
    {
    }

    /// <summary>
    /// With only two states, left and right both just flip the value.
    /// </summary>
    public override void CycleRight()
    {
        _isFullscreen = !_isFullscreen;
        UpdateText();
        base.CycleRight();
    }

    public override void CycleLeft()
    {
        _isFullscreen = !_isFullscreen;
        UpdateText();
        base.CycleLeft();
    }

    private void UpdateText()
    {
        if (_uiText != null)
        {
            _uiText.text = _isFullscreen ? JotunUtil.LocalizeText("Menu.FullScreen") : JotunUtil.LocalizeText("Menu.Windowed");
        }
    }
}
