/*
 * Holds a full-or-half texture size choice that both cycle directions toggle, exposed as
 * useHalfSizeTexture and shown as High or Low; it does not apply the setting itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChangeTextureQualityMenuAction : BaseMenuAction
{
    private Text _uiText = null;
    private bool _halfSizeTexture;

    public bool useHalfSizeTexture
    {
        get { return _halfSizeTexture; }
    }

    protected override void Awake()
    {
        base.Awake();

        _uiText = GetComponentInChildren<Text>();
    }

    protected override void Start()
    {
        base.Start();

        // A masterTextureLimit of 0 means full size; any other value counts as half size.
        _halfSizeTexture = QualitySettings.masterTextureLimit == 0 ? false : true;
        UpdateText();
    }

    private void OnEnable()
    {
        // Only redraws the label, so a toggle survives closing and reopening the menu; on the
        // first enable, before Start, it shows High.
        UpdateText();
    }

    public override void Activate()
    {
    }

    public override void CycleRight()
    {
        _halfSizeTexture = !_halfSizeTexture;
        UpdateText();
        base.CycleRight();
    }

    public override void CycleLeft()
    {
        _halfSizeTexture = !_halfSizeTexture;
        UpdateText();
        base.CycleLeft();
    }

    private void UpdateText()
    {
        if (_uiText != null)
        {
            _uiText.text = _halfSizeTexture ? JotunUtil.LocalizeText("Menu.Low") : JotunUtil.LocalizeText("Menu.High");
        }
    }
}
