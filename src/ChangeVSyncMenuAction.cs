/*
 * Holds a vertical sync on-or-off choice that both cycle directions toggle, exposed as isEnabled
 * and shown as Enabled or Disabled; it does not apply the setting itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChangeVSyncMenuAction : BaseMenuAction
{
    private Text _uiText = null;
    private bool _enabled;

    public bool isEnabled
    {
        get { return _enabled; }
    }

    protected override void Awake()
    {
        base.Awake();

        _uiText = GetComponentInChildren<Text>();
    }

    protected override void Start()
    {
        base.Start();

        // Any vSyncCount other than 0, such as 1 or 2, reads as enabled.
        _enabled = QualitySettings.vSyncCount == 0 ? false : true;
        UpdateText();
    }

    private void OnEnable()
    {
        // Redraws only, so an unapplied toggle stays when the menu reopens.
        UpdateText();
    }

    public override void Activate()
    {
    }

    public override void CycleRight()
    {
        _enabled = !_enabled;
        UpdateText();
        base.CycleRight();
    }

    public override void CycleLeft()
    {
        _enabled = !_enabled;
        UpdateText();
        base.CycleLeft();
    }

    private void UpdateText()
    {
        if (_uiText != null)
        {
            _uiText.text = _enabled ? JotunUtil.LocalizeText("Menu.Enabled") : JotunUtil.LocalizeText("Menu.Disabled");
        }
    }
}
