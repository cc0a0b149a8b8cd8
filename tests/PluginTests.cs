using SmartLocalization;
using UnityEngine;
using Xunit;

/// <summary>
/// The plug-in stand-ins: tk2d animation and colours, Rewired input, localization.
/// </summary>
public class PluginTests : GameTest
{
	[Fact]
	public void Tk2dDisableWhenAnimationDoneHidesItsObjectWhenTheOnceClipEnds()
	{
		GameObject go = Make("Explosion", null, typeof(tk2dSprite));
		tk2dSpriteAnimation library = go.AddComponent<tk2dSpriteAnimation>();
		// Five frames at 10 fps last 0.5 s, so the object is still shown at 0.4 s and hidden by
		// 0.6 s.
		library.clips = new[] { new tk2dSpriteAnimationClip("explode", 10, tk2dSpriteAnimationClip.WrapMode.Once, 5) };
		tk2dSpriteAnimator animator = go.AddComponent<tk2dSpriteAnimator>();
		animator.Library = library;
		go.AddComponent<Tk2dDisableWhenAnimationDone>()._animator = animator;
		Engine.Step();
		animator.Play("explode");
		Run(0.4f);
		Assert.True(go.activeSelf);
		Run(0.2f);
		Assert.False(go.activeSelf);
	}

	[Fact]
	public void Tk2dChangeBaseColorPushesAndPopsTheSpriteBaseColour()
	{
		tk2dSprite sprite = Make("Sprite", null, typeof(tk2dSprite)).GetComponent<tk2dSprite>();
		GameObject tint = Make("Tint");
		// The fields are set while the object is inactive, so the colour change happens only on
		// activation.
		tint.SetActive(false);
		Tk2dChangeBaseColor change = tint.AddComponent<Tk2dChangeBaseColor>();
		change._sprite = sprite;
		change._newBaseColor = Color.yellow;
		tint.SetActive(true);
		Assert.Equal(Color.yellow, sprite.baseColor);
		tint.SetActive(false);
		// Deactivating restores the earlier base colour, white here.
		Assert.Equal(Color.white, sprite.baseColor);
	}

	[Fact]
	public void AttackIsDownOnTheFrameItsKeyGoesDownUnlessInputIsDisabled()
	{
		Input.SetKey(KeyCode.J, true);
		Assert.True(JotunUtil.Input.GetButtonDown("Attack"));
		JotunUtil.Input.SetEnabled(false);
		Assert.False(JotunUtil.Input.GetButtonDown("Attack"));
		Assert.True(JotunUtil.Input.GetButtonDown("Attack", true));
		JotunUtil.Input.SetEnabled(true);
		// After one step the press is no longer new, yet the held key still counts.
		Engine.Step();
		Assert.False(JotunUtil.Input.GetButtonDown("Attack"));
		Assert.True(JotunUtil.Input.GetButton("Attack"));
	}

	[Fact]
	public void LocalizeTextGivesTheLoadedLanguageOrTheKey()
	{
		LanguageManager.Instance.ChangeLanguage("fr");
		Assert.Equal("Plein écran", JotunUtil.LocalizeText("Menu.FullScreen"));
		// An unknown key comes back unchanged.
		Assert.Equal("Menu.Unknown", JotunUtil.LocalizeText("Menu.Unknown"));
	}
}
