/*
 * Builds menu scenes in code and checks how they behave. The tests cover menu buttons, the bounded
 * selector, the video, subtitle, key-binding and volume options, the platform manager, sound and
 * music playback, and two video players. Each test makes its objects through Make, usually inside
 * Engine.Build. It then moves time on with Run and Engine.Step, and gives input through
 * Input.SetKey, Input.SetMouseButton and JotunUtil.Input fake buttons. Menu and Options give the
 * menu tests the same EventSystem, PauseScreen sounds and selector, while Tap, Press, Label and
 * Playing act on the rows and read them. Selection and saved options are read back through
 * EventSystem.current and SaveManager.GetInstance().saveOptions.
 */
using System;
using System.Linq;
using System.Reflection;
using SmartLocalization;
using Steamworks;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.WiiU;
using Xunit;

/// <summary>
/// Menus, options, platform, sound and video, through menus built as a scene holds them.
/// </summary>
public class MenuTests : GameTest
{
	// A scene's menu, to make inside Engine.Build: the EventSystem, a pause screen whose AudioManager child holds
	// the menu sounds, and under it a canvas with the selector.
	static Transform Menu(Type selector)
	{
		// The AudioManager goes under the PauseScreen because Playing(string) searches for sources
		// from PauseScreen.GetInstance(). These four names are the sounds that the menu actions
		// and the assertions refer to.
		Make("EventSystem", null, typeof(EventSystem));
		GameObject pause = Make("PauseScreen", null, typeof(PauseScreen));
		Make("Sounds", pause.transform, typeof(AudioManager)).GetComponent<AudioManager>()._sounds = Sounds(false, "SelectSound", "ActionSound", "OpenSound", "CycleSound");
		Transform canvas = Make("Canvas", pause.transform, typeof(Canvas)).transform;
		// The caller picks the selector type, so one helper serves both the
		// ChangeTextStyleMenuSelector and the BoundedMenuSelector. The canvas is returned so that
		// rows can be made under it.
		Make("Selector", canvas, selector);
		return canvas;
	}

	/// <summary>
	/// All sounds in one call share the loop flag, so looping and one-shot sounds need separate
	/// calls joined with Concat. Each clip is named after its sound because Playing matches sources
	/// by clip name.
	/// </summary>
	static AudioManager.Sound[] Sounds(bool loop, params string[] names) =>
		names.Select(n => new AudioManager.Sound { _name = n, _loop = loop, _clip = new AudioClip { name = n, length = 0.1f } }).ToArray();

	// A row: a MenuButton in a horizontal layout with its Text label, then its actions.
	static GameObject Row(Transform parent, string label, params Type[] actions)
	{
		// The row GameObject is named after its label, and its Text child is the label that the
		// BoundedMenuSelector frame later surrounds.
		GameObject row = Make(label, parent, typeof(HorizontalLayoutGroup));
		Make("Label", row.transform, typeof(Text)).GetComponent<Text>().text = label;
		row.AddComponent<MenuButton>();
		// Each action type goes on the same GameObject as the MenuButton, which is how a submit or
		// a cycle on the row reaches it in these tests.
		foreach (Type t in actions) row.AddComponent(t);
		return row;
	}

	// An options menu: one row per action, framed by a BoundedMenuSelector; set runs before the rows wake.
	static GameObject[] Options(Action<GameObject[]> set, params Type[] actions)
	{
		// rows is filled inside the Build callback and read only after Build returns.
		GameObject[] rows = null;
		Engine.Build(() =>
		{
			Transform canvas = Menu(typeof(BoundedMenuSelector));
			BoundedMenuSelector selector = canvas.GetComponentInChildren<BoundedMenuSelector>();
			selector._selectorLeft = Make("Left", canvas, typeof(Image)).GetComponent<Image>();
			selector._selectorRight = Make("Right", canvas, typeof(Image)).GetComponent<Image>();
			// The 10 offset is the spacing the selected row is given, as the bounded-selector test
			// reads back on row 0.
			selector._offsetFromBound = 10f;
			// Each row is named and labelled after its action type's Name, so rows[i] belongs to
			// actions[i].
			rows = actions.Select(t => Row(canvas, t.Name, t)).ToArray();
			set?.Invoke(rows);
		});
		// One Engine.Step runs before the rows are returned, so the labels the actions write (e.g.
		// "1280x720") are already there when a test reads them.
		Engine.Step();
		return rows;
	}

	// Waits out the cycle cooldown, selects the row and taps the key for one frame.
	static void Tap(GameObject row, KeyCode key)
	{
		// 0.3 s is longer than the 0.25 s cycle cooldown and the 0.2 s quiet window after
		// enabling, so each Tap is taken however recent the last one was.
		Run(0.3f);
		EventSystem.current.SetSelectedGameObject(row);
		Press(key);
	}

	static void Press(KeyCode key)
	{
		// The key is down for exactly one Engine.Step, so a handler polling each frame sees one
		// press. Holding a key across frames needs SetKey with Run, as the cooldown test does.
		Input.SetKey(key, true);
		Engine.Step();
		Input.SetKey(key, false);
	}

	static string Label(GameObject row) => row.GetComponentInChildren<Text>().text;

	/// <summary>
	/// includeInactive is true, so sources on inactive children count too. A source matches only
	/// while isPlaying and when its clip name equals the sound name.
	/// </summary>
	static bool Playing(Component holder, string sound) => holder.GetComponentsInChildren<AudioSource>(true).Any(s => s.isPlaying && s.clip.name == sound);

	static bool Playing(string sound) => Playing(PauseScreen.GetInstance(), sound);

	[Fact]
	public void MenuButtonsSelectSubmitPressAndCancelThroughTheirRows()
	{
		// main and options are two panels under one canvas: the open row swaps them, and the
		// options panel's BackEventHandler swaps them back.
		GameObject main = null, options = null, play = null, open = null, back = null;
		ChangeTextStyleMenuSelector style = null;
		Engine.Build(() =>
		{
			Transform canvas = Menu(typeof(ChangeTextStyleMenuSelector));
			style = canvas.GetComponentInChildren<ChangeTextStyleMenuSelector>();
			// The selected style is yellow text at 1.5 times the size, upper case, in this font.
			style._fontColor = Color.yellow;
			style._fontSizeModifer = 1.5f;
			style._capsLock = true;
			style._font = new Font();
			main = Make("Main", canvas);
			play = Row(main.transform, "Play");
			open = Row(main.transform, "Options", typeof(DisableObjectMenuAction), typeof(EnableObjectMenuAction));
			options = Make("Options", canvas, typeof(BackEventHandler), typeof(DisableObjectMenuAction), typeof(EnableObjectMenuAction));
			back = Row(options.transform, "Back");
			// The options panel starts off, so its Back row cannot be reached until the open row
			// enables it.
			options.SetActive(false);
		});
		// The wiring runs after Build but before Engine.Step. The open row disables main and
		// enables options, while the options panel's own actions do the reverse on cancel.
		open.GetComponent<DisableObjectMenuAction>()._gameObject = options.GetComponent<EnableObjectMenuAction>()._gameObject = main;
		open.GetComponent<EnableObjectMenuAction>()._gameObject = options.GetComponent<DisableObjectMenuAction>()._gameObject = options;
		// Every action on the open row gets OpenSound, which is why submit plays OpenSound rather
		// than ActionSound.
		foreach (BaseMenuAction action in open.GetComponents<BaseMenuAction>()) action._actionSound = "OpenSound";
		Text playLabel = play.GetComponentInChildren<Text>();
		// A base size of 15 makes the modifier visible: 15 × 1.5 = 22.5, and the label reads 22,
		// so the size is not rounded up.
		playLabel.fontSize = 15;
		Engine.Step();
		EventSystem es = EventSystem.current;

		// Selecting restyles the row; within 0.2 s of enabling it is silent.
		es.SetSelectedGameObject(play);
		// Selection applies every style field, with caps lock turning "Play" into "PLAY".
		Assert.Equal(("PLAY", 22, Color.yellow, style._font), (playLabel.text, playLabel.fontSize, playLabel.color, playLabel.font));
		Assert.False(Playing("SelectSound"));
		Run(0.2f);
		// Hovering selects: the old row gets its style back, and the change is heard.
		open.GetComponent<MenuButton>().OnPointerEnter(new PointerEventData(es));
		// The old row gets back the text, size 15, white colour and null font it had before it was
		// selected.
		Assert.Equal(("Play", 15, Color.white, (Font)null), (playLabel.text, playLabel.fontSize, playLabel.color, playLabel.font));
		Assert.Equal("OPTIONS", Label(open));
		Assert.True(Playing("SelectSound"));
		Run(0.2f);
		// Selecting the same row again after clearing the selection plays no select sound, even
		// past the 0.2 s window.
		es.SetSelectedGameObject(null);
		es.SetSelectedGameObject(open);
		Assert.False(Playing("SelectSound"));

		// Submit runs every action on the row and plays the actions' sound.
		open.GetComponent<MenuButton>().OnSubmit(new BaseEventData(es));
		// Both actions on the row run: the disable action turns main off and the enable action
		// turns options on.
		Assert.False(main.activeSelf);
		Assert.True(options.activeSelf);
		Assert.True(Playing("OpenSound"));

		// A press right after the menu opens is ignored; later it acts, selecting the row.
		MenuButton backButton = back.GetComponent<MenuButton>();
		// This press comes right after options was enabled, so the selection stays on the open
		// row.
		backButton.OnPointerDown(new PointerEventData(es));
		Assert.Same(open, es.currentSelectedGameObject);
		// After 0.25 s the same press acts: it selects Back, plays ActionSound and styles the
		// label in upper case.
		Run(0.25f);
		backButton.OnPointerDown(new PointerEventData(es));
		Assert.True(Playing("ActionSound"));
		Assert.Same(back, es.currentSelectedGameObject);
		Assert.Equal("BACK", Label(back));

		// Cancel goes to the menu's BackEventHandler, whose actions step back.
		((ICancelHandler)backButton).OnCancel(new BaseEventData(es));
		Assert.True(main.activeSelf);
		Assert.False(options.activeSelf);

		MenuButton playButton = play.GetComponent<MenuButton>();
		// SetEnabled(false) sets the label to the button's disabledColor and turns the component
		// off, and SetEnabled(true) puts normalColor back.
		playButton.SetEnabled(false);
		Assert.Equal(playButton.colors.disabledColor, playLabel.color);
		Assert.False(playButton.enabled);
		playButton.SetEnabled(true);
		Assert.Equal(playButton.colors.normalColor, playLabel.color);
	}

	[Fact]
	public void BoundedSelectorFramesTheSelectedRowAndCyclesItsActionOncePerCooldown()
	{
		// The starting size 1024x768 is in the resolution list, so the row starts there and steps
		// to 1280x720, then to 1366x768.
		Screen.SetResolution(1024, 768, true);
		// Row 1 gets a spacing of 20 before it wakes, which is wider than the selector's offset of
		// 10.
		GameObject[] rows = Options(r => r[1].GetComponent<HorizontalLayoutGroup>().spacing = 20f, typeof(ChangeResolutionMenuAction), typeof(ChangeVSyncMenuAction));
		EventSystem.current.SetSelectedGameObject(rows[0]);
		Image left = GameObject.Find("Left").GetComponent<Image>(), right = GameObject.Find("Right").GetComponent<Image>();
		Assert.Same(rows[0].transform, left.transform.parent);
		Assert.Same(rows[0].transform, right.transform.parent);
		// The left frame is placed before the label and the right frame after it, giving sibling
		// indexes 0 and 2 with the label at 1.
		Assert.Equal((0, 2), (left.transform.GetSiblingIndex(), right.transform.GetSiblingIndex()));
		Assert.Equal(10f, rows[0].GetComponent<HorizontalLayoutGroup>().spacing);

		// Holding the menu direction steps once at once, then once per 0.25 s cooldown.
		Run(0.3f);
		// While the key is held, the first step comes at once and the next only after 0.25 s: at
		// 0.2 s the label still reads 1280x720, and at 0.3 s it reads 1366x768.
		Input.SetKey(KeyCode.RightArrow, true);
		Engine.Step();
		Assert.Equal("1280x720", Label(rows[0]));
		Run(0.2f);
		Assert.Equal("1280x720", Label(rows[0]));
		Run(0.1f);
		Assert.Equal("1366x768", Label(rows[0]));
		Input.SetKey(KeyCode.RightArrow, false);

		// Only the selected row's action cycles; a wider spacing is kept.
		Tap(rows[1], KeyCode.A);
		Assert.Same(rows[1].transform, right.transform.parent);
		Assert.Equal(20f, rows[1].GetComponent<HorizontalLayoutGroup>().spacing);
		Assert.Equal(("1366x768", false), (Label(rows[0]), rows[1].GetComponent<ChangeVSyncMenuAction>().isEnabled));
	}

	[Fact]
	public void VideoOptionsStepThroughTheirValuesAndApplyToTheScreen()
	{
		// The screen starts windowed at 1280x720, so the first two rows show that size and
		// Windowed.
		Screen.SetResolution(1280, 720, false);
		ApplyVideoSettingsMenuAction apply = null;
		GameObject[] rows = Options(r =>
		{
			// Only the resolution row gets a cycle sound, so the CycleSound checks are about that
			// row.
			r[0].GetComponent<BaseMenuAction>()._cycleSound = "CycleSound";
			// ApplyVideoSettingsMenuAction and BackEventHandler go on the rows' shared parent, the
			// canvas, so a cancel from any row runs the apply.
			apply = r[0].transform.parent.gameObject.AddComponent<ApplyVideoSettingsMenuAction>();
			r[0].transform.parent.gameObject.AddComponent<BackEventHandler>();
			(apply._resolutionAction, apply._screenModeAction, apply._vsyncAction, apply._textureQualityAction) = (r[0].GetComponent<ChangeResolutionMenuAction>(),
				r[1].GetComponent<ChangeScreenModeMenuAction>(), r[2].GetComponent<ChangeVSyncMenuAction>(), r[3].GetComponent<ChangeTextureQualityMenuAction>());
		}, typeof(ChangeResolutionMenuAction), typeof(ChangeScreenModeMenuAction), typeof(ChangeVSyncMenuAction), typeof(ChangeTextureQualityMenuAction));
		Assert.Equal(new[] { "1280x720", "Windowed", "Enabled", "High" }, rows.Select(Label));
		Tap(rows[0], KeyCode.RightArrow);
		Assert.Equal("1366x768", Label(rows[0]));
		// Stepping from 1280x720 to 1366x768 moves one entry, and the cycle sound plays.
		Assert.True(Playing("CycleSound"));
		Tap(rows[0], KeyCode.LeftArrow);
		Tap(rows[0], KeyCode.LeftArrow);
		// Two left steps from 1366x768 pass 1280x720 and land on 1024x768, the first entry.
		Assert.Equal("1024x768", Label(rows[0]));
		// At the first entry it stays there, silently; an unknown size snaps to the last entry.
		Tap(rows[0], KeyCode.LeftArrow);
		Assert.Equal("1024x768", Label(rows[0]));
		Assert.False(Playing("CycleSound"));
		Screen.SetResolution(800, 600, false);
		rows[0].SetActive(false);
		// Turning the row off and on makes it read the screen again. 800x600 is not in the list,
		// so the label shows the raw size.
		rows[0].SetActive(true);
		Assert.Equal("800x600", Label(rows[0]));
		Tap(rows[0], KeyCode.RightArrow);
		Assert.Equal("1920x1080", Label(rows[0]));

		Tap(rows[1], KeyCode.RightArrow);
		Tap(rows[2], KeyCode.LeftArrow);
		Tap(rows[3], KeyCode.D);
		// Right on the screen mode row gives Full Screen, left on vsync gives Disabled, and D on
		// texture quality gives Low.
		Assert.Equal(new[] { "Full Screen", "Disabled", "Low" }, rows.Skip(1).Select(Label));

		// The menu's back step applies the rows and writes the options.
		((ICancelHandler)rows[0].GetComponent<MenuButton>()).OnCancel(null);
		// Applied values: 1920x1080 from the row, full screen, vSyncCount 0 for Disabled and
		// masterTextureLimit 1 for Low.
		Assert.Equal((1920, 1080, true, 0, 1), (Screen.width, Screen.height, Screen.fullScreen, QualitySettings.vSyncCount, QualitySettings.masterTextureLimit));
		SaveOptions options = SaveManager.GetInstance().saveOptions;
		// The saved options get width 1920, refresh rate 60, and the full-screen, vsync and
		// half-size-texture flags as the rows left them.
		Assert.Equal((1920, 60, true, false, true), (options.screenWidth, options.refreshRate, options.fullScreenEnabled, options.vsyncEnabled, options.useHalfSizeTexture));
		Assert.True(System.IO.File.Exists(Application.persistentDataPath + "/options.sav"));

		// Reopened in French, the labels follow the language; a console applies nothing.
		LanguageManager.Instance.ChangeLanguage("fr");
		Screen.SetResolution(1280, 720, false);
		foreach (GameObject row in rows)
		{
			// Turning each row off and on makes it rebuild its label in the newly loaded language.
			row.SetActive(false);
			row.SetActive(true);
		}
		Assert.Equal(new[] { "Fenêtré", "Désactivé", "Basse" }, rows.Skip(1).Select(Label));
		// With the platform set to WiiU, Activate leaves the screen at 1280x720 and vSyncCount at
		// its earlier 0, although the rows still hold 1920x1080.
		Application.platform = RuntimePlatform.WiiU;
		apply.Activate();
		Assert.Equal((1280, 720, 0), (Screen.width, Screen.height, QualitySettings.vSyncCount));
	}

	[Fact]
	public void SubtitleLanguageStartsAtTheSavedOrSystemLanguageAndWrapsBothWays()
	{
		// The saved language starts as DEFAULT, so the row opens on the system language, Japanese.
		Application.systemLanguage = SystemLanguage.Japanese;
		GameObject[] rows = Options(null, typeof(ChangeSubtitleLanguageMenuAction));
		SaveOptions saved = SaveManager.GetInstance().saveOptions;
		Assert.Equal(SubtitleLanguage.DEFAULT, saved.subtitleLanguage);
		Assert.Equal("日本語", Label(rows[0]));
		// Right from 日本語 wraps to English; the choice is saved and the "en" texts are loaded.
		Tap(rows[0], KeyCode.RightArrow);
		Assert.Equal(("English", SubtitleLanguage.ENGLISH, "en"), (Label(rows[0]), saved.subtitleLanguage, LanguageManager.Instance.LoadedLanguage));
		Tap(rows[0], KeyCode.LeftArrow);
		// Left from English wraps to 日本語 and then moves to Polski, so the list ends with Polski,
		// 日本語.
		Tap(rows[0], KeyCode.LeftArrow);
		Assert.Equal(("Polski", SubtitleLanguage.POLISH, SubtitleLanguage.POLISH), (Label(rows[0]), saved.subtitleLanguage, saved.GetCurrentLanguage()));

		// A menu opened later starts at the saved language, not the system's.
		Application.systemLanguage = SystemLanguage.German;
		// The new row is made outside Engine.Build. One Engine.Step lets it read the saved POLISH
		// value rather than the German system language.
		GameObject later = Row(rows[0].transform.parent, "Later", typeof(ChangeSubtitleLanguageMenuAction));
		Engine.Step();
		Assert.Equal("Polski", Label(later));
	}

	[Fact]
	public void EverySubtitleLanguageLoadsItsTextsAndTheSystemLanguageIsTheDefault()
	{
		SaveOptions saved = SaveManager.GetInstance().saveOptions;
		// Skip(1) leaves out the first SubtitleLanguage member. Each remaining language becomes
		// the current one once it is saved and UpdateLanguage runs.
		foreach (SubtitleLanguage language in Enum.GetValues(typeof(SubtitleLanguage)).Cast<SubtitleLanguage>().Skip(1))
		{
			saved.subtitleLanguage = language;
			saved.UpdateLanguage();
			Assert.Equal(language, saved.GetCurrentLanguage());
		}
		saved.subtitleLanguage = SubtitleLanguage.DEFAULT;
		// With DEFAULT saved, the current language follows GetDefaultSubtitleLanguage for every
		// SystemLanguage value.
		foreach (SystemLanguage system in Enum.GetValues(typeof(SystemLanguage)))
		{
			Application.systemLanguage = system;
			saved.UpdateLanguage();
			Assert.Equal(saved.GetDefaultSubtitleLanguage(), saved.GetCurrentLanguage());
		}
		// A system language without subtitles has no default and falls back to English.
		Application.systemLanguage = (SystemLanguage)6;
		saved.UpdateLanguage();
		Assert.Equal((SubtitleLanguage.DEFAULT, "en"), (saved.GetDefaultSubtitleLanguage(), LanguageManager.Instance.LoadedLanguage));
	}

	[Fact]
	public void KeyboardBindingTakesTheNextKeyOrMouseButtonAndCancelsOnEscapeOrBack()
	{
		// The row binds the Roll input, whose key starts as Space Bar.
		GameObject row = Options(r => r[0].GetComponent<ChangeKeyboardBindingMenuAction>()._inputType = "Roll", typeof(ChangeKeyboardBindingMenuAction))[0];
		MenuButton button = row.GetComponent<MenuButton>();
		EventSystem es = EventSystem.current;
		Assert.Equal("Space Bar", Label(row));

		// The submit press is not taken: polling starts 0.15 s later, with the event system off.
		button.OnSubmit(new BaseEventData(es));
		// Submit turns the event system off while it waits for a key, so menu navigation does not
		// take that key.
		Assert.False(es.enabled);
		// This K comes within 0.15 s and is ignored; after 0.2 s the next K is bound.
		Press(KeyCode.K);
		Run(0.2f);
		Assert.Equal("Space Bar", Label(row));
		Press(KeyCode.K);
		Assert.Equal("K", Label(row));
		Assert.False(es.enabled);
		// The event system comes back on after a further delay, with the row still selected.
		Run(0.2f);
		Assert.True(es.enabled);
		Assert.Same(row, es.currentSelectedGameObject);
		Input.SetKey(KeyCode.K, true);
		Assert.True(JotunUtil.Input.GetButton("Roll"));
		Input.SetKey(KeyCode.K, false);

		// The left and right mouse buttons are skipped; another mouse button moves the binding to the mouse.
		button.OnSubmit(new BaseEventData(es));
		Run(0.2f);
		// Mouse button 0 is skipped and button 2 is taken, after which K no longer drives Roll.
		Input.SetMouseButton(0, true);
		Engine.Step();
		Input.SetMouseButton(0, false);
		Input.SetMouseButton(2, true);
		Engine.Step();
		Input.SetMouseButton(2, false);
		Assert.Equal("Middle Mouse Button", Label(row));
		Input.SetKey(KeyCode.K, true);
		Assert.False(JotunUtil.Input.GetButton("Roll"));
		Input.SetMouseButton(2, true);
		Assert.True(JotunUtil.Input.GetButton("Roll"));
		Input.SetKey(KeyCode.K, false);
		Input.SetMouseButton(2, false);

		// Escape, or the back button, ends polling with the binding unchanged.
		Run(0.2f);
		button.OnSubmit(new BaseEventData(es));
		Run(0.2f);
		// Escape ends polling, and the event system is back on 0.2 s later.
		Press(KeyCode.Escape);
		Run(0.2f);
		Assert.True(es.enabled);
		button.OnSubmit(new BaseEventData(es));
		Run(0.2f);
		// BackMenu, down for one frame, also ends polling, so the K pressed afterwards leaves the
		// binding as Middle Mouse Button.
		JotunUtil.Input.AddFakeButtonDown("BackMenu");
		Engine.Step();
		JotunUtil.Input.RemoveFakeButtonDown("BackMenu");
		Run(0.2f);
		Press(KeyCode.K);
		Assert.Equal("Middle Mouse Button", Label(row));
		Assert.True(es.enabled);
		// A key rebind of an action also on the mouse (Attack: J / left mouse) drops the mouse binding.
		row.GetComponent<ChangeKeyboardBindingMenuAction>()._inputType = "Attack";
		button.OnSubmit(new BaseEventData(es));
		Run(0.2f);
		Press(KeyCode.L);
		Assert.Equal("L", Label(row));
		Input.SetMouseButton(0, true);
		Assert.False(JotunUtil.Input.GetButton("Attack"));
	}

	[Fact]
	public void SavedVolumesReachTheMusicMixerAsDecibelsThatConvertBackAndVolumeRowsStepThem()
	{
		AudioMixer mixer = new AudioMixer();
		SaveOptions saved = SaveManager.GetInstance().saveOptions;
		// Music 0.5, SFX 0 and ambience 1 are saved before the menu is built, and these are the
		// values that reach the mixer.
		saved.musicVolume = 0.5f;
		saved.SFXVolume = 0f;
		saved.AmbienceVolume = 1f;
		GameObject[] rows = Options(r =>
		{
			// The MusicManager is made in the set callback, with a group on this mixer, so the
			// mixer holds all four volume parameters by the time Options returns.
			Make("Music", null, typeof(MusicManager)).GetComponent<MusicManager>()._musicMixerGroup = new AudioMixerGroup { audioMixer = mixer };
			(r[0].GetComponent<ChangeVolumeMenuAction>()._slider, r[1].GetComponent<ChangeVolumeMenuAction>()._slider) = (SoundSlider.SFX, SoundSlider.AMBIENCE);
		}, typeof(ChangeVolumeMenuAction), typeof(ChangeVolumeMenuAction));
		float[] db = new[] { "MasterVolume", "MusicVolume", "SFXVolume", "AmbienceVolume" }.Select(n => mixer.GetFloat(n, out float v) ? v : float.NaN).ToArray();
		// Master reads 0 dB, music 0.5 reads -19.25 dB and SFX 0 reads -80 dB. Ambience 1 becomes
		// 1 dB, above the 0 dB that converts back to 0.8889.
		Assert.Equal(new[] { 0f, -19.25f, -80f, 1f }, db.Select(v => (float)Math.Round(v, 2)));
		Assert.Equal(new[] { 0.8889f, 0.5f, 0f, 1f }, db.Select(v => (float)Math.Round(SaveOptions.ConvertAudioVolumeToFloat(v), 4)));
		Assert.Equal(new[] { "0%", "100%" }, rows.Select(Label));
		// One right step takes SFX from 0% to 11% (0.1111), while ambience stays at 100%, so the
		// top of the range does not wrap.
		Tap(rows[0], KeyCode.RightArrow);
		Tap(rows[1], KeyCode.RightArrow);
		Assert.Equal(new[] { "11%", "100%" }, rows.Select(Label));
		// The mixer's SFX value must match the conversion of 0.1111 to within 0.001.
		Assert.True(mixer.GetFloat("SFXVolume", out float sfx) && Math.Abs(sfx - SaveOptions.ConvertAudioFloatToVolume(0.1111f)) < 1e-3f);
		Assert.True(System.IO.File.Exists(Application.persistentDataPath + "/options.sav"));
	}

	[Fact]
	public void PlatformManagerRunsTheDesktopStoreOrTheWiiUAndServesTheMenus()
	{
		GameObject active = null, inactive = null;
		GameObject[] rows = Options(r =>
		{
			// Both targets are made in the set callback, so ToggleWhenUserActive has them before
			// it wakes.
			active = Make("SignedIn");
			inactive = Make("SignedOut");
			ToggleWhenUserActive toggle = Make("Toggle", null, typeof(ToggleWhenUserActive)).GetComponent<ToggleWhenUserActive>();
			toggle._enableIfActive = active;
			toggle._enableIfInactive = inactive;
		}, typeof(ChangeUserMenuAction), typeof(HelpMenuAction));
		// A user is active, so the signed-in target is on and the signed-out target is off.
		Assert.True(active.activeSelf);
		Assert.False(inactive.activeSelf);
		// Submitting the change-user and help rows is only expected not to throw; no effect of
		// theirs is checked.
		foreach (GameObject row in rows) row.GetComponent<MenuButton>().OnSubmit(new BaseEventData(EventSystem.current));

		// The store client is not running: Initialize fails but the manager is ready, with its hook set.
		PlatformManager platform = PlatformManager.Instance;
		// PlatformManager.Instance returns the single manager already in the scene and makes no
		// second one.
		Assert.Single(UnityEngine.Object.FindObjectsOfType<PlatformManager>());
		Assert.True(platform.isReady);
		Assert.NotNull(SteamClient.warningMessageHook);
		Assert.False(Application.quitRequested);
		int runs = SteamAPI.callbacksRun;
		Run(0.1f);
		// The test expects six more Steamworks callback runs over 0.1 s of frames.
		Assert.Equal(runs + 6, SteamAPI.callbacksRun);
		platform.AddAchievement("valhalla_no_damage");
		// AddAchievement sets the achievement through SteamUserStats, and
		// SteamPlatformSpecifics.ClearAllAchievements clears it again.
		Assert.True(SteamUserStats.GetAchievement("valhalla_no_damage", out bool achieved) && achieved);
		new SteamPlatformSpecifics().ClearAllAchievements();
		SteamUserStats.GetAchievement("valhalla_no_damage", out achieved);
		Assert.False(achieved);
		// Quitting sets JotunUtil.isQuitting and shuts SteamAPI down.
		Engine.Quit();
		Assert.True(JotunUtil.isQuitting && SteamAPI.isShutDown);

		// With the platform set to WiiU, Instance gives a manager that is ready with an active
		// user after 0.1 s, and its AddAchievement leaves SteamUserStats unset.
		Application.platform = RuntimePlatform.WiiU;
		platform = PlatformManager.Instance;
		platform.AddAchievement("valhalla_no_damage");
		Run(0.1f);
		Assert.True(platform.isReady && platform.HasActiveUser());
		SteamUserStats.GetAchievement("valhalla_no_damage", out achieved);
		Assert.False(achieved);
	}

	static ManagedMusic Music(string name, int layer)
	{
		GameObject go = Make(name, null, typeof(AudioSource));
		// The object is inactive while ManagedMusic is added and its layer set, so the track
		// starts only when a test calls SetActive(true).
		go.SetActive(false);
		ManagedMusic music = go.AddComponent<ManagedMusic>();
		music._musicLayer = layer;
		return music;
	}

	[Fact]
	public void SoundsPlayLoopsStopCooldownClearsOnACleanLoadAndMusicFollowsItsObject()
	{
		AudioManager sounds = null;
		LevelLoader loader = null;
		Engine.Build(() =>
		{
			Make("Music", null, typeof(MusicManager));
			sounds = Make("Sounds", null, typeof(AudioManager)).GetComponent<AudioManager>();
			sounds._sounds = Sounds(true, "Root").Concat(Sounds(false, "Hit")).ToArray();
			GameObject white = Make("White", null, typeof(SequentiableBehaviour));
			loader = Make("Loader", null, typeof(LevelLoader)).GetComponent<LevelLoader>();
			loader._whiteScreen = white;
			loader._whiteTransitionIn = loader._whiteTransitionOut = white.GetComponent<SequentiableBehaviour>();
		});
		// Root loops on the TV output, and Hit plays once on the GAMEPAD output.
		sounds.PlaySound("Root", AudioOutput.TV);
		sounds.PlaySound("Hit", AudioOutput.GAMEPAD);
		// StopLoop stops the looping Root but leaves the one-shot Hit playing.
		sounds.StopLoop("Root");
		sounds.StopLoop("Hit");
		Assert.False(Playing(sounds, "Root"));
		Assert.True(Playing(sounds, "Hit"));
		// The same sound is not started again within its global cooldown, unless a clean load clears it.
		sounds.PlaySound("Root", AudioOutput.TV);
		Assert.False(Playing(sounds, "Root"));
		// CleanLoadLevel clears the cooldown, so Root starts again right away.
		loader.CleanLoadLevel("Level");
		sounds.PlaySound("Root", AudioOutput.TV);
		Assert.True(Playing(sounds, "Root"));

		ManagedMusic first = Music("First", 0), second = Music("Second", 0), wind = Music("Wind", 1);
		first.gameObject.SetActive(true);
		wind.gameObject.SetActive(true);
		Assert.True(first._source.isPlaying);
		// A track started on a layer stops the one there, not those on other layers.
		second.gameObject.SetActive(true);
		// Starting second on layer 0 stops first's source but leaves first's object active, while
		// wind on layer 1 keeps playing.
		Assert.Equal((false, true, true, true), (first._source.isPlaying, first.gameObject.activeSelf, second._source.isPlaying, wind._source.isPlaying));
		// StopMusic stops the source and turns its object off; turning the object on again
		// restarts it.
		JotunUtil.MusicManager.StopMusic(second, second._musicLayer);
		Assert.Equal((false, false), (second._source.isPlaying, second.gameObject.activeSelf));
		second.gameObject.SetActive(true);
		Assert.True(second._source.isPlaying);
		// Without a music manager a track plays by itself.
		UnityEngine.Object.DestroyImmediate(JotunUtil.MusicManager.gameObject);
		first.gameObject.SetActive(false);
		first.gameObject.SetActive(true);
		Assert.True(first._source.isPlaying && second._source.isPlaying);
	}

	[Fact]
	public void ImageVideoShowsItsFramesUntilAnyButtonThenFadesAndIsDestroyed()
	{
		GameObject video = Make("Video", null, typeof(SpriteRenderer), typeof(AudioSource));
		// The object stays inactive while its fields are set, so PlayVideoFromImages has them when
		// it is enabled.
		video.SetActive(false);
		PlayVideoFromImages player = video.AddComponent<PlayVideoFromImages>();
		player._folderName = "Splash";
		player._framerate = 12;
		player._fadeTime = 0.5f;
		player._blackBackground = Make("Black", null, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
		video.SetActive(true);
		SpriteRenderer frame = video.GetComponent<SpriteRenderer>();
		Engine.Step();
		// After one frame the sprite is frame0 and JotunUtil.Input is off.
		Assert.Equal("frame0", frame.sprite.name);
		Assert.False(JotunUtil.Input.GetEnabled());
		Run(0.2f);
		// At 12 frames a second, 0.2 s gives 2.4 frames, so frame2 is showing.
		Assert.Equal("frame2", frame.sprite.name);
		Assert.False(video.GetComponent<AudioSource>().isPlaying);

		Press(KeyCode.J);
		// The J press stops the frames and starts the 0.5 s fade, so after 0.25 s both alphas are
		// about half.
		Run(0.25f);
		Assert.Equal("frame2", frame.sprite.name);
		Assert.InRange(frame.color.a, 0.4f, 0.6f);
		Assert.InRange(player._blackBackground.color.a, 0.4f, 0.6f);
		Assert.False(JotunUtil.Input.GetEnabled());
		Run(0.3f);
		// After 0.55 s in all the fade is over. The object is destroyed, so Unity's == null is
		// true for it, and input is enabled again.
		Assert.True(video == null);
		Assert.True(JotunUtil.Input.GetEnabled());
	}

	[Fact]
	public void MovieOnEnableStopsTheMusicAndFadesAtItsEndOrOnAButtonAfterTheDelay()
	{
		// A two-second movie lets its end come during the test.
		MovieTexture movie = new MovieTexture { duration = 2f };
		ManagedMusic music = null;
		MeshRenderer screen = null;
		GameObject video = null;
		Engine.Build(() =>
		{
			Make("Music", null, typeof(MusicManager));
			music = Make("Theme", null, typeof(AudioSource), typeof(ManagedMusic)).GetComponent<ManagedMusic>();
			video = Make("Video");
			video.SetActive(false);
			screen = Make("Screen", video.transform, typeof(MeshRenderer)).GetComponent<MeshRenderer>();
			PlayVideoOnEnable player = video.AddComponent<PlayVideoOnEnable>();
			player._movieTexture = screen;
			player._music = music;
			// _transitionVideoMaterial is not public, so reflection sets it to a material that
			// holds the movie.
			typeof(PlayVideoOnEnable).GetField("_transitionVideoMaterial", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(player, new Material { mainTexture = movie });
		});
		video.SetActive(true);
		Assert.True(movie.isPlaying);
		// The movie starts on enable, but the screen object turns on only at the next frame.
		Assert.False(screen.gameObject.activeSelf);
		Engine.Step();
		Assert.True(screen.gameObject.activeSelf);
		// The movie's end stops the music and fades the screen out over a second, then turns the video off.
		Run(2f);
		// When the movie ends at 2 s, the music object is turned off.
		Assert.False(music.gameObject.activeSelf);
		Run(0.5f);
		// The fade lasts a second: at 0.5 s the _ColorMult alpha is about half, and after 1.05 s
		// the video is off.
		Assert.InRange(screen.sharedMaterial.GetColor("_ColorMult").a, 0.4f, 0.6f);
		Run(0.55f);
		Assert.False(video.activeSelf);

		// Played again, a button does nothing before 3 s and ends it after.
		music.gameObject.SetActive(true);
		// A 10 s duration keeps the movie's end from coming before the button presses.
		movie.duration = 10f;
		video.SetActive(true);
		Run(1f);
		// The J at 1 s is ignored. The J at 3.1 s stops the music at once and turns the video off
		// within the one-second fade.
		Press(KeyCode.J);
		Run(2.1f);
		Assert.True(movie.isPlaying && music.gameObject.activeSelf);
		Press(KeyCode.J);
		Assert.False(music.gameObject.activeSelf);
		Run(1.1f);
		Assert.False(video.activeSelf || movie.isPlaying);
	}
}
