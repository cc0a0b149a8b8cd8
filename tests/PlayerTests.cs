/*
 * Tests for the player's behaviours, plus the PlayerScene helpers they share for building a player
 * and checking the result. Each test builds a player through MakePlayer, often through the Mover
 * or Slider wrappers that add movement and set clip names. It then holds keys with Input.SetKey,
 * advances time with Run, and checks the playing clip, the Rigidbody2D velocity, the layer or the
 * events raised. All clips run at 10 fps, so the times passed to Run match frame counts: an event
 * on frame 4 fires 0.4 s into its clip.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using static PlayerScene;

/// <summary>
/// A player as a level holds it, shared by the tests of every area.
/// </summary>
public static class PlayerScene
{
	/// <summary>
	/// Root "Player" (tag Player, layer 10, Rigidbody2D, 1x1 box collider) with children "Pawn", "Sprite"
	/// (tk2dSprite, animator holding the clips) and "Behaviours" (BehaviourManager, then the behaviours
	/// from highest priority). setup runs before Awake, as inspector values would.
	/// </summary>
	public static GameObject MakePlayer(tk2dSpriteAnimationClip[] clips, Action<GameObject> setup, params Type[] behaviours)
	{
		// Assigned inside the Build callback, so the return relies on Build having run that
		// callback before it returns.
		GameObject player = null;
		Engine.Build(() =>
		{
			player = new GameObject("Player") { tag = "Player", layer = 10 };
			player.AddComponent<Rigidbody2D>();
			player.AddComponent<BoxCollider2D>();
			Child(player, "Pawn").AddComponent<Pawn>();
			GameObject sprite = Child(player, "Sprite");
			sprite.AddComponent<tk2dSprite>();
			tk2dSpriteAnimation library = sprite.AddComponent<tk2dSpriteAnimation>();
			// A null clip list becomes an empty array, so the animator always gets a library, even
			// one with no clips.
			library.clips = clips ?? new tk2dSpriteAnimationClip[0];
			sprite.AddComponent<tk2dSpriteAnimator>().Library = library;
			GameObject holder = Child(player, "Behaviours");
			holder.AddComponent<BehaviourManager>();
			// Components are added in the order of the behaviours argument, so that order sets
			// their priority.
			foreach (Type t in behaviours) holder.AddComponent(t);
			setup?.Invoke(player);
		});
		return player;
	}

	public static GameObject Child(GameObject parent, string name)
	{
		var go = new GameObject(name);
		// worldPositionStays is false, so the child keeps its zero local position and sits on its
		// parent.
		go.transform.SetParent(parent.transform, false);
		return go;
	}

	/// <summary>A once clip at 10 fps (N frames last N/10 s) with events (frame, eventInfo).</summary>
	public static tk2dSpriteAnimationClip Clip(string name, int frames, params (int, string)[] events)
	{
		// Example: Clip("Roll", 8) lasts 0.8 s, and an event on frame 5 fires at 0.5 s.
		var clip = new tk2dSpriteAnimationClip(name, 10f, tk2dSpriteAnimationClip.WrapMode.Once, frames);
		foreach (var (frame, info) in events) clip.SetEvent(frame, info);
		return clip;
	}

	public static tk2dSpriteAnimationClip Loop(string name, params (int, string)[] events)
	{
		// Four frames at 10 fps make each loop cycle 0.4 s.
		var clip = Clip(name, 4, events);
		clip.wrapMode = tk2dSpriteAnimationClip.WrapMode.Loop;
		return clip;
	}

	/// <summary>
	/// Unity searches the object itself before its children, so this finds components on the root
	/// as well as on "Sprite" or "Behaviours".
	/// </summary>
	public static T Get<T>(this GameObject go) => go.GetComponentInChildren<T>();

	/// <summary>
	/// Null when no clip is current, so an assert can tell "nothing playing" apart from a named
	/// clip.
	/// </summary>
	public static string Playing(this GameObject player) => player.Get<tk2dSpriteAnimator>().CurrentClip?.name;

	public static Vector2 Velocity(this GameObject player) => player.GetComponent<Rigidbody2D>().velocity;

	/// <summary>
	/// Compares the length of the difference, so both axes share one tolerance: (2.5, 0) against
	/// (2.505, 0.005) passes with the default 0.01.
	/// </summary>
	public static void Near(Vector2 expected, Vector2 actual, float tolerance = 0.01f) =>
		Assert.True((expected - actual).magnitude <= tolerance, $"expected {expected}, got ({actual.x}, {actual.y})");
}

public class PlayerTests : GameTest
{
	/// <summary>
	/// PlayerMoveBehaviour is appended after the extra types, so it has the lowest priority of the
	/// behaviours.
	/// </summary>
	static GameObject Mover(Action<GameObject> setup = null, params Type[] more)
	{
		var types = new List<Type>(more) { typeof(PlayerMoveBehaviour) };
		return MakePlayer(new[] { Clip("MoveIn", 2, (0, "SpeedModifier:0.5")), Loop("Move"),
			Clip("SprintIn", 2), Loop("Sprint"), Clip("Roll", 8, (2, "CanDodgeAttack"), (4, "SlowDown"), (5, "DodgeAttackStart")),
			Clip("Dodge_Attack", 3), Loop("Idle"), Loop("Knockback") }, p =>
		{
			// The move clips and an avoidance length of 2 are set before the caller's setup runs,
			// so a test can override them.
			foreach (var move in p.GetComponentsInChildren<PlayerMoveBehaviour>())
				(move._inAnimation, move._loopAnimation, move._collisionAvoidanceLength) = ("MoveIn", "Move", 2f);
			setup?.Invoke(p);
		}, types.ToArray());
	}

	[Fact]
	public void InputDisabledByObjectSteersByFakeDirection()
	{
		GameObject p = Mover();
		Input.SetKey(KeyCode.D, true);
		Run(0.4f);
		Near(new Vector2(2.5f, 0), p.Velocity());
		// D stays held. Only adding DisablePlayerInput to an unrelated object stops the player
		// within 0.1 s.
		GameObject cutscene = new GameObject("Cutscene");
		cutscene.AddComponent<DisablePlayerInput>();
		Run(0.1f);
		Near(Vector2.zero, p.Velocity());
		// The fake direction still steers while input is disabled, and movement restarts from
		// MoveIn.
		JotunUtil.Input.SetFakeDirection(Vector2.up);
		Run(0.1f);
		Assert.Equal("MoveIn", p.Playing());
		Near(new Vector2(0, 2.5f), p.Velocity());
		// Deactivating the cutscene object lets the held D key drive the player again.
		cutscene.SetActive(false);
		Run(0.4f);
		Near(new Vector2(2.5f, 0), p.Velocity());
	}

	[Fact]
	public void InputCountsDisablesAndHonoursFakesBypassAndFocus()
	{
		IPlayerInput input = JotunUtil.Input;
		Input.SetKey(KeyCode.J, true);
		// Disables are counted. Two disables and one enable leave input disabled.
		input.SetEnabled(false);
		input.SetEnabled(false);
		input.SetEnabled(true);
		Assert.False(input.GetButton("Attack"));
		// Passing true reads through the disable, and AnyButtonPressed has the same switch.
		Assert.True(input.GetButton("Attack", true));
		Assert.False(JotunUtil.AnyButtonPressed(false));
		Assert.True(JotunUtil.AnyButtonPressed(true));
		input.SetEnabled(true);
		input.SetEnabled(true);
		Assert.True(input.GetButton("Attack"));
		// The extra enable does not carry over: a single disable after it still disables.
		input.SetEnabled(false);
		Assert.False(input.GetEnabled());
		input.SetEnabled(true);
		// Once out-of-focus disabling is on, even a bypassing read of the held J key is false
		// here, while a fake button still reads as pressed.
		input.SetOutOfFocusDisable(true);
		input.AddFakeButton("Roll");
		Assert.False(input.GetButton("Attack", true));
		Assert.True(input.GetButton("Roll"));
		input.RemoveFakeButton("Roll");
		Assert.False(input.GetButton("Roll"));
	}

	[Fact]
	public void MoveLoopsSidestepsAndSprintsWhilePowerHeld()
	{
		GameObject p = Mover(p =>
		{
			var sprint = p.Get<PlayerSprintBehaviour>();
			(sprint._inAnimation, sprint._loopAnimation, sprint._speed, sprint._animationSpeedModifier) = ("SprintIn", "Sprint", 8f, 2f);
		}, typeof(PlayerSprintBehaviour));
		tk2dSpriteAnimator animator = p.Get<tk2dSpriteAnimator>();
		Input.SetKey(KeyCode.D, true);
		// MoveIn has 2 frames (0.2 s), so it is still playing at 0.1 s and has given way to Move
		// by 0.3 s.
		Run(0.1f);
		Assert.Equal("MoveIn", p.Playing());
		Near(new Vector2(2.5f, 0), p.Velocity());
		Run(0.2f);
		Assert.Equal("Move", p.Playing());
		GameObject wall = new GameObject("Wall");
		wall.AddComponent<BoxCollider2D>();
		// The wall is 1.5 units ahead, inside the avoidance length of 2, so the player sidesteps
		// upward at the same speed.
		wall.transform.position = p.transform.position + new Vector3(1.5f, 0);
		Run(0.05f);
		Near(new Vector2(0, 2.5f), p.Velocity());
		// Once layer 19 is made to ignore the player's layer 10, the wall no longer triggers
		// avoidance.
		wall.layer = 19;
		Physics2D.IgnoreLayerCollision(10, 19);
		Run(0.05f);
		Near(new Vector2(2.5f, 0), p.Velocity());
		UnityEngine.Object.DestroyImmediate(wall);
		Input.SetKey(KeyCode.L, true);
		Run(0.1f);
		// Sprinting plays SprintIn at 20 fps, the base 10 fps times the modifier of 2, and moves
		// at speed 8.
		Assert.Equal(("SprintIn", 20f), (p.Playing(), animator.ClipFps));
		Near(new Vector2(8, 0), p.Velocity());
		Input.SetKey(KeyCode.L, false);
		Run(0.1f);
		Assert.Equal("MoveIn", p.Playing());
		// Releasing the sprint returns every clip to 10 fps, not only the sprint clips.
		Assert.All(animator.Library.clips, c => Assert.Equal(10f, c.fps));
		// A PhysicsModifier with a speed modifier of 2 doubles the walking speed from 2.5 to 5.
		Child(p, "Haste").AddComponent<PhysicsModifier>()._speedModifier = 2f;
		Run(0.05f);
		Near(new Vector2(5, 0), p.Velocity());
	}

	[Fact]
	public void RollCoastsSlowsDownAndTurnsIntoDodgeAttack()
	{
		GameObject p = Mover(p => p.Get<PlayerRollBehaviour>()._animationName = "Roll", typeof(PlayerRollBehaviour));
		// W is held briefly and released only to face up before the roll.
		Input.SetKey(KeyCode.W, true);
		Run(0.1f);
		Input.SetKey(KeyCode.W, false);
		Input.SetKey(KeyCode.Space, true);
		Input.SetKey(KeyCode.J, true);
		Run(0.1f);
		Assert.Equal("Roll", p.Playing());
		Near(new Vector2(0, 10), p.Velocity());
		// After this step the roll is 0.3 s in, past CanDodgeAttack (frame 2) while J was still
		// held.
		Run(0.2f);
		Input.SetKey(KeyCode.J, false);
		// At 0.45 s the roll is past SlowDown (frame 4), so its speed of 10 has dropped.
		Run(0.15f);
		Assert.InRange(p.Velocity().y, 4f, 5f);
		// At 0.55 s DodgeAttackStart (frame 5) has fired, even though J was released before it.
		Run(0.1f);
		Assert.Equal("Dodge_Attack", p.Playing());
		Assert.InRange(p.Velocity().y, 3f, 4f);
		Run(0.3f);
		// Dodge_Attack lasts 0.3 s. Afterwards the configured name reads Roll again and the player
		// has stopped.
		Assert.Equal(("Roll", Vector2.zero), (p.Get<PlayerRollBehaviour>()._animationName, p.Velocity()));
	}

	[Fact]
	public void AttacksComboChargeReleaseAndDash()
	{
		GameObject p = MakePlayer(new[] { Clip("Attack", 6, (2, "CanCombo"), (4, "StopCombo")), Clip("Combo", 4),
			Loop("Charge", (2, "CanReleaseCharge")), Clip("Release", 3), Clip("Dash", 3), Loop("Move") }, p =>
		{
			(p.Get<PlayerAttackBehaviour>()._animationName, p.Get<PlayerAttackBehaviour>()._comboAnim) = ("Attack", "Combo");
			(p.Get<PlayerChargedAttackBehaviour>()._animationName, p.Get<PlayerChargedAttackBehaviour>()._releaseAnim) = ("Charge", "Release");
			p.Get<PlayerChargeBehaviour>()._animationName = "Dash";
			p.Get<PlayerMoveBehaviour>()._inAnimation = "Move";
		}, typeof(PlayerChargedAttackBehaviour), typeof(PlayerAttackBehaviour), typeof(PlayerChargeBehaviour), typeof(PlayerMoveBehaviour));
		var events = new List<BehaviourEventType>();
		p.Get<BehaviourManager>().BehaviourEvent += events.Add;
		// Holds the key, releases it, then waits, so each call advances hold + after seconds.
		void Press(KeyCode key, float hold, float after) { Input.SetKey(key, true); Run(hold); Input.SetKey(key, false); Run(after); }
		Press(KeyCode.J, 0.05f, 0.05f);
		// This press lands at 0.1–0.15 s, before CanCombo at 0.2 s, so it does not queue a combo.
		Press(KeyCode.J, 0.05f, 0.1f);
		Assert.Equal("Attack", p.Playing());
		// This press lands at 0.25–0.3 s, between CanCombo (0.2 s) and StopCombo (0.4 s), so Combo
		// plays.
		Press(KeyCode.J, 0.05f, 0.05f);
		Assert.Equal("Combo", p.Playing());
		Run(0.4f);
		// Combo's 0.4 s has run out. The animator has stopped and the attack clip name is
		// unchanged.
		Assert.Equal(("Attack", false), (p.Get<PlayerAttackBehaviour>()._animationName, p.Get<tk2dSpriteAnimator>().Playing));
		Press(KeyCode.J, 0.05f, 0.4f);
		// This press comes 0.45 s into the new attack, past StopCombo, so Attack plays instead of
		// Combo.
		Press(KeyCode.J, 0.05f, 0f);
		Assert.Equal("Attack", p.Playing());
		Run(0.3f);
		Press(KeyCode.K, 0.1f, 0.05f);
		// K is released after 0.1 s, before CanReleaseCharge on frame 2, so Charge keeps playing
		// and no event has fired yet.
		Assert.Equal(("Charge", 0), (p.Playing(), events.Count));
		Run(0.1f);
		Assert.Equal("Release", p.Playing());
		// Once the charge reaches frame 2 it plays Release and raises exactly one release event.
		Assert.Equal(new[] { BehaviourEventType.THORA_CHARGE_RELEASE }, events);
		Run(0.3f);
		Press(KeyCode.W, 0.1f, 0.1f);
		Press(KeyCode.L, 0.05f, 0f);
		Assert.Equal("Dash", p.Playing());
		Near(new Vector2(0, 10), p.Velocity());
		Transform target = p.Get<PlayerChargeBehaviour>().transform.GetChild(0);
		// The dash creates a child target one unit ahead in the facing direction, which is up
		// here.
		Assert.Equal(("PlayerChargeTarget", new Vector3(0, 1)), (target.name, target.localPosition));
		Run(0.3f);
		Near(Vector2.zero, p.Velocity());
	}

	[Fact]
	public void KnockbackPushesAwayOnLayer19ThenBackTo10()
	{
		GameObject p = Mover(p => (p.Get<PlayerKnockbackBehaviour>()._animationName, p.Get<PlayerKnockbackBehaviour>()._playerCollider) = ("Knockback", p.GetComponent<BoxCollider2D>()),
			typeof(PlayerKnockbackBehaviour));
		Input.SetKey(KeyCode.D, true);
		Run(0.1f);
		p.Get<Pawn>().ApplyDamage(new DamageDefine(DamageType.KNOCKBACK, 5f, p.transform.position + new Vector3(0, 1), new[] { 6f, 0.3f }, null));
		Run(0.05f);
		// The damage of 5 leaves 95 health, and the player sits on layer 19 while knocked back.
		Assert.Equal(("Knockback", 19, 95f), (p.Playing(), p.layer, p.Get<Pawn>().health));
		// The push points away from the source, which is one unit above the player, so the
		// velocity is straight down.
		Near(new Vector2(0, -6), p.Velocity());
		Run(0.3f);
		// After the knockback the player is back on layer 10, and the held D key moves it again.
		Assert.Equal(10, p.layer);
		Near(new Vector2(2.5f, 0), p.Velocity());
	}

	static GameObject Slider(Action<GameObject> setup = null) => Mover(p =>
	{
		p.Get<PlayerSlideBehaviour>()._slideStartTime = 2f;
		setup?.Invoke(p);
	}, typeof(PlayerSlideBehaviour));

	[Fact]
	public void SlideActivatesBoostsCapsSteersAndLeadsTheCamera()
	{
		GameObject p = Slider();
		var slide = p.Get<PlayerSlideBehaviour>();
		// Two separate SlideData objects with the same velocity, so each one has to be stopped on
		// its own.
		var ice = new PlayerSlideBehaviour.SlideData(new Vector2(4, 0));
		var ice2 = new PlayerSlideBehaviour.SlideData(new Vector2(4, 0));
		GameObject lead = new GameObject("CameraLead");
		// The lead target follows a PlayerTarget on its own object.
		lead.AddComponent<SlideLeadTarget>()._followObject = lead.AddComponent<PlayerTarget>();
		Input.SetKey(KeyCode.D, true);
		Run(0.1f);
		slide.StartSliding(ice);
		Run(0.45f);
		// 0.45 s after the slide starts, the walking animation is unchanged.
		Assert.Equal("Move", p.Playing());
		Run(0.1f);
		Input.SetKey(KeyCode.D, false);
		Run(0.05f);
		Assert.Equal("Idle", p.Playing());
		// Right after D is released the player goes Idle but keeps most of its walking speed.
		Assert.InRange(p.Velocity().x, 2.2f, 2.5f);
		Run(1.5f);
		// 2.1 s after StartSliding, past the slide start time of 2 s, the velocity has reached the
		// slide's (4, 0).
		Near(new Vector2(4, 0), p.Velocity());
		// While sliding, the camera lead sits about 2 units ahead of the player.
		Near(p.transform.position + new Vector3(2, 0), lead.transform.position, 0.2f);
		slide.StartSliding(ice2);
		Input.SetKey(KeyCode.W, true);
		Run(0.1f);
		// Holding W adds upward steering of 3 on top of the slide's (4, 0).
		Near(new Vector2(4, 3), p.Velocity());
		Input.SetKey(KeyCode.W, false);
		slide.StopSliding(ice);
		slide.StopSliding(ice2);
		Run(0.6f);
		// With both slides stopped, the player comes to rest within 0.6 s and walks normally
		// again.
		Near(Vector2.zero, p.Velocity());
		Input.SetKey(KeyCode.W, true);
		Run(0.05f);
		Assert.Equal("MoveIn", p.Playing());
	}

	[Fact]
	public void IceSlidesThePlayerThatWalksOntoItAndTheSlideFadesAfterLeaving()
	{
		GameObject p = Slider();
		Engine.Build(() =>
		{
			// The trigger is centred at x = 3 and is 4 wide, so it spans x from 1 to 5.
			GameObject ice = Make("Ice", null, typeof(BoxCollider2D), typeof(SlideOnCollide));
			(ice.transform.position, ice.GetComponent<BoxCollider2D>().size, ice.GetComponent<BoxCollider2D>().isTrigger, ice.GetComponent<SlideOnCollide>()._velocity) = (new Vector3(3, 0), new Vector2(4, 6), true, new Vector2(4, 0));
		});
		Input.SetKey(KeyCode.D, true);
		Run(1f);
		Input.SetKey(KeyCode.D, false);
		Run(1f);
		// One second after D is released the player is still coasting on the ice.
		Assert.InRange(p.Velocity().x, 3f, 4f);
		Run(1f);
		Near(Vector2.zero, p.Velocity());
		// The slide fades after the player leaves the ice, so it stops just past the right edge at
		// 5.
		Assert.InRange(p.transform.position.x, 5.8f, 6.5f);
	}

	[Fact]
	public void SlideKnockbackPushesThePlayer()
	{
		GameObject p = Slider();
		p.Get<PlayerSlideBehaviour>().StartSliding(new PlayerSlideBehaviour.SlideData(new Vector2(4, 0)));
		// 2.5 s is past the slide start time, so the slide is at full velocity before the hit.
		Run(2.5f);
		p.Get<Pawn>().ApplyDamage(new DamageDefine(DamageType.KNOCKBACK, 5f, p.transform.position + new Vector3(0, 1), new[] { 6f, 0.5f }, null));
		Run(0.05f);
		Assert.Equal("Knockback", p.Playing());
		Assert.InRange(p.Velocity().y, -6f, -4f);
		Run(0.5f);
		Assert.Equal("Idle", p.Playing());
		// After the knockback the player returns to Idle and the slide velocity resumes.
		Near(new Vector2(4, 0), p.Velocity());
	}

	[Fact]
	public void VictoryStartRunsOnceWithSuffixedClipAndFacing()
	{
		GameObject p = MakePlayer(new[] { Clip("Victory_Gold", 3) }, p =>
		{
			// Only "Victory_Gold" exists in the library, so the clip can only play through the
			// suffix.
			p.Get<AddSuffixToBehaviourAnimations>()._availableSuffixes = new[] { "_Gold" };
			(p.Get<PlayerVictoryStartBehaviour>()._animationName, p.Get<PlayerVictoryStartBehaviour>()._startDirection) = ("Victory", -Vector2.right);
		}, typeof(AddSuffixToBehaviourAnimations), typeof(PlayerVictoryStartBehaviour));
		var changes = new List<BaseBehaviour>();
		p.Get<BehaviourManager>().BehaviourChanged += changes.Add;
		Run(0.1f);
		Assert.Equal("Victory_Gold", p.Playing());
		Assert.Equal(-Vector2.right, p.Get<BehaviourManager>().lastActiveDirection);
		Run(1f);
		// The behaviour becomes active once and is cleared to null when its 0.3 s clip ends.
		Assert.Equal(new BaseBehaviour[] { p.Get<PlayerVictoryStartBehaviour>(), null }, changes);
	}
}
