/*
 * Holds the player's video, subtitle-language, audio and binding settings in one serializable
 * object and pushes them into the engine. The constructor seeds video fields from the current
 * display and vsync state. ApplyVideoSettings and ApplyAudioSettings copy the stored fields into
 * Screen, QualitySettings and the music mixer. Volumes are stored as 0–1 slider values and
 * converted to mixer decibels by a squared curve, which has a matching inverse.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using SmartLocalization;

/// <summary>
/// BinaryFormatter only serializes types marked with this attribute.
/// </summary>
[System.Serializable]
public class SaveOptions
{
	//VIDEO OPTIONS
	public int bindingVersion = 0;
	public int screenWidth;
	public int screenHeight;
	public int refreshRate;
	public bool fullScreenEnabled = true;
	public bool vsyncEnabled = true;
	public bool useHalfSizeTexture;

	//LANGUAGE OPTIONS
	public SubtitleLanguage subtitleLanguage = SubtitleLanguage.DEFAULT;

	//AUDIO OPTIONS
	public float masterVolume = 0.8889f;
	/// <summary>
	/// The default of 0.8889 comes out at about 0 dB: (1 - 0.8889)^2 ≈ 0.0123, and Lerp(1, -80,
	/// 0.0123) ≈ 0.
	/// </summary>
	public float musicVolume = 0.8889f;
	public float SFXVolume = 0.8889f;
	public float AmbienceVolume = 0.8889f;

	//BINDING OPTIONS
	public string keyboardXML;
	public string mouseXML;

	public SaveOptions()
	{
		// Seeds from the display's current mode, not from the game window's size.
		screenWidth = Screen.currentResolution.width;
		screenHeight = Screen.currentResolution.height;
		refreshRate = Screen.currentResolution.refreshRate;

		// Vsync counts as on for any vSyncCount above zero, and ApplyVideoSettings writes it back
		// as 1.
		this.vsyncEnabled = QualitySettings.vSyncCount > 0 ? true : false;
		fullScreenEnabled = true;
	}

	public void ApplyVideoSettings(bool applyResolution)
	{
		// On any console this returns before resolution, vsync or texture settings are changed.
		if (JotunUtil.IsConsole(ConsoleType.CONSOLE_ANY))
		{
			return;
		}

		if (applyResolution)
		{
			Screen.SetResolution(screenWidth, screenHeight, fullScreenEnabled);
		}

		QualitySettings.vSyncCount = this.vsyncEnabled ? 1 : 0;

		// A masterTextureLimit of 1 skips the top mipmap level, so textures render at half
		// resolution.
		QualitySettings.masterTextureLimit = useHalfSizeTexture ? 1 : 0;
	}

	public void ApplyAudioSettings()
	{
		// Without the music source nothing is applied, and the fields keep their values for a
		// later call.
		if (JotunUtil.audioMusic != null)
		{
			// These strings must match parameter names exposed on the mixer.
			JotunUtil.audioMusic.audioMixer.SetFloat("MasterVolume", ConvertAudioFloatToVolume(masterVolume));
			JotunUtil.audioMusic.audioMixer.SetFloat("MusicVolume", ConvertAudioFloatToVolume(musicVolume));
			JotunUtil.audioMusic.audioMixer.SetFloat("SFXVolume", ConvertAudioFloatToVolume(SFXVolume));
			JotunUtil.audioMusic.audioMixer.SetFloat("AmbienceVolume", ConvertAudioFloatToVolume(AmbienceVolume));
		}
	}

	public static float ConvertAudioFloatToVolume(float lerpValue)
	{
		// Slider 1 gives 1 dB and 0 gives -80 dB. For 0.5, t = 0.25 and the result is 1 - 81 ×
		// 0.25 = -19.25 dB.
		return Mathf.Lerp(1f, -80f, (1f - lerpValue) * (1f - lerpValue));
	}

	public static float ConvertAudioVolumeToFloat(float volume)
	{
		// This inverts the curve for inputs from -80 to 1 dB: f equals 1 - t, so sqrt(1 - f)
		// recovers 1 - slider. For 0 dB, f = 80/81 and the slider is 1 - 1/9 ≈ 0.8889.
		float f = (volume + 80f) / 81f;
		return 1f - Mathf.Sqrt(1f - f);
	}

	public void UpdateLanguage()
	{
		// English is loaded first, so any value that matches no case leaves English active.
		SmartLocalization.LanguageManager.Instance.ChangeLanguage("en");
		// Reads SaveManager's saved options, not this instance's own field.
		switch (SaveManager.GetInstance().saveOptions.subtitleLanguage)
		{
			case SubtitleLanguage.DEFAULT:
				// DEFAULT follows the OS language and falls back to "en" for unsupported
				// languages.
				SmartLocalization.LanguageManager.Instance.ChangeLanguage(GetSystemLanguageString());
				break;

			case SubtitleLanguage.ENGLISH:
				SmartLocalization.LanguageManager.Instance.ChangeLanguage("en");
				break;

			case SubtitleLanguage.FRENCH:
				SmartLocalization.LanguageManager.Instance.ChangeLanguage("fr");
				break;

			case SubtitleLanguage.GERMAN:
				SmartLocalization.LanguageManager.Instance.ChangeLanguage("de");
				break;

			case SubtitleLanguage.ICELANDIC:
				SmartLocalization.LanguageManager.Instance.ChangeLanguage("is");
				break;

			case SubtitleLanguage.ITALIAN:
				SmartLocalization.LanguageManager.Instance.ChangeLanguage("it");
				break;

			case SubtitleLanguage.RUSSIAN:
				SmartLocalization.LanguageManager.Instance.ChangeLanguage("ru");
				break;

			case SubtitleLanguage.SPANISH:
				SmartLocalization.LanguageManager.Instance.ChangeLanguage("es");
				break;

			case SubtitleLanguage.PORTUGESE:
				SmartLocalization.LanguageManager.Instance.ChangeLanguage("pt-BR");
				break;

			case SubtitleLanguage.POLISH:
				SmartLocalization.LanguageManager.Instance.ChangeLanguage("pl");
				break;

			case SubtitleLanguage.JAPANESE:
				SmartLocalization.LanguageManager.Instance.ChangeLanguage("ja");
				break;
		}

	}

	public SubtitleLanguage GetDefaultSubtitleLanguage()
	{
		// Unsupported system languages give DEFAULT rather than a concrete language.
		switch (Application.systemLanguage)
		{
			case SystemLanguage.English:
				return SubtitleLanguage.ENGLISH;
			case SystemLanguage.French:
				return SubtitleLanguage.FRENCH;
			case SystemLanguage.German:
				return SubtitleLanguage.GERMAN;
			case SystemLanguage.Icelandic:
				return SubtitleLanguage.ICELANDIC;
			case SystemLanguage.Italian:
				return SubtitleLanguage.ITALIAN;
			case SystemLanguage.Russian:
				return SubtitleLanguage.RUSSIAN;
			case SystemLanguage.Spanish:
				return SubtitleLanguage.SPANISH;
			case SystemLanguage.Portuguese:
				return SubtitleLanguage.PORTUGESE;
			case SystemLanguage.Polish:
				return SubtitleLanguage.POLISH;
			case SystemLanguage.Japanese:
				return SubtitleLanguage.JAPANESE;
			default:
				return SubtitleLanguage.DEFAULT;
		}
	}

	public string GetSystemLanguageString()
	{
		switch (Application.systemLanguage)
		{
			case SystemLanguage.English:
				return "en";
			case SystemLanguage.French:
				return "fr";
			case SystemLanguage.German:
				return "de";
			case SystemLanguage.Icelandic:
				return "is";
			case SystemLanguage.Italian:
				return "it";
			case SystemLanguage.Russian:
				return "ru";
			case SystemLanguage.Spanish:
				return "es";
			case SystemLanguage.Portuguese:
				return "pt-BR";
			case SystemLanguage.Polish:
				return "pl";
			case SystemLanguage.Japanese:
				return "ja";
			default:
				return "en";
		}
	}

	public SubtitleLanguage GetCurrentLanguage()
	{
		// Any unlisted code reports ENGLISH, so this method never returns DEFAULT.
		switch (SmartLocalization.LanguageManager.Instance.LoadedLanguage)
		{
			case "en":
				return SubtitleLanguage.ENGLISH;
			case "fr":
				return SubtitleLanguage.FRENCH;
			case "de":
				return SubtitleLanguage.GERMAN;
			case "is":
				return SubtitleLanguage.ICELANDIC;
			case "it":
				return SubtitleLanguage.ITALIAN;
			case "ru":
				return SubtitleLanguage.RUSSIAN;
			case "es":
				return SubtitleLanguage.SPANISH;
			case "pt-BR":
				return SubtitleLanguage.PORTUGESE;
			case "pl":
				return SubtitleLanguage.POLISH;
			case "ja":
				return SubtitleLanguage.JAPANESE;
			default:
				return SubtitleLanguage.ENGLISH;
		}
	}
}
