/*
 * Lets the player cycle through every subtitle language except DEFAULT, writing each choice
 * straight to the saved options and applying it at once. Start builds the list from the enum and
 * finds the index of the current language. Cycling wraps around the list, and the label shows each
 * language by its own native name.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ChangeSubtitleLanguageMenuAction : BaseMenuAction
{
    private Text _uiText = null;

    private int _selectedLanguage;
    private List<SubtitleLanguage> _availableLanguages = new List<SubtitleLanguage>();
    /// <summary>
    /// Set in Start; OnEnable runs before Start on first activation, when the list is still empty,
    /// so it must not draw text until this is set.
    /// </summary>
    private bool _isInitialized;

    protected override void Awake()
    {
        base.Awake();

        _uiText = GetComponentInChildren<Text>();
    }

    protected override void Start()
    {
        base.Start();
        _isInitialized = true;

        SubtitleLanguage defaultSubtitleLanguage = SaveManager.GetInstance().saveOptions.GetDefaultSubtitleLanguage();

        // Enum order is list order, and DEFAULT is skipped, so a value's index equals the list's
        // count at the moment it is reached.
        foreach (SubtitleLanguage language in System.Enum.GetValues(typeof(SubtitleLanguage)))
        {
            // A saved language other than DEFAULT wins; otherwise the language from
            // GetDefaultSubtitleLanguage is selected. For example, if the match is the third
            // non-DEFAULT value, two were added before it, so the index is 2.
            if (SaveManager.GetInstance().saveOptions.subtitleLanguage != SubtitleLanguage.DEFAULT)
            {
                if (language == SaveManager.GetInstance().saveOptions.subtitleLanguage)
                {
                    _selectedLanguage = _availableLanguages.Count;
                }
            }
            else if (language == defaultSubtitleLanguage)
            {
                _selectedLanguage = _availableLanguages.Count;
            }

            if (language != SubtitleLanguage.DEFAULT)
            {
                _availableLanguages.Add(language);
            }
        }

        UpdateText();
    }

    private void OnEnable()
    {
        if (_isInitialized)
        {
            UpdateText();
        }
    }

    public override void Activate()
    {
    }

    public override void CycleRight()
    {
        _selectedLanguage += 1;
        // Wraps past the end: with n languages, index n - 1 goes to 0.
        if (_selectedLanguage >= _availableLanguages.Count)
        {
            _selectedLanguage = 0;
        }

        // The choice is saved into the options immediately, and UpdateLanguage then applies it.
        SaveManager.GetInstance().saveOptions.subtitleLanguage = _availableLanguages[_selectedLanguage];
        UpdateText();
        SaveManager.GetInstance().saveOptions.UpdateLanguage();
        base.CycleRight();
    }

    public override void CycleLeft()
    {
        _selectedLanguage -= 1;
        if (_selectedLanguage < 0)
        {
            // Going below 0 wraps to the last index.
            _selectedLanguage = _availableLanguages.Count - 1;
        }

        SaveManager.GetInstance().saveOptions.subtitleLanguage = _availableLanguages[_selectedLanguage];
        UpdateText();
        SaveManager.GetInstance().saveOptions.UpdateLanguage();
        base.CycleLeft();
    }

    private void UpdateText()
    {
        if (_uiText != null)
        {
            // Names are written natively, not localized, so each is readable whatever the current
            // language; an enum value with no case leaves the previous text in place.
            switch (_availableLanguages[_selectedLanguage])
            {
                case SubtitleLanguage.DEFAULT:
                case SubtitleLanguage.ENGLISH:
                    _uiText.text = "English";
                    break;

                case SubtitleLanguage.FRENCH:
                    _uiText.text = "Français";
                    break;

                case SubtitleLanguage.GERMAN:
                    _uiText.text = "Deutsch";
                    break;

                case SubtitleLanguage.ICELANDIC:
                    _uiText.text = "Íslenska";
                    break;

                case SubtitleLanguage.ITALIAN:
                    _uiText.text = "Italiano";
                    break;

                case SubtitleLanguage.RUSSIAN:
                    _uiText.text = "Русский";
                    break;

                case SubtitleLanguage.SPANISH:
                    _uiText.text = "Español";
                    break;

                case SubtitleLanguage.PORTUGESE:
                    _uiText.text = "Português";
                    break;

                case SubtitleLanguage.POLISH:
                    _uiText.text = "Polski";
                    break;

                case SubtitleLanguage.JAPANESE:
                    _uiText.text = "日本語";
                    break;

                default:
                    break;
            }
        }
    }
}
