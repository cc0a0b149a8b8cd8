/*
 * Builds player-like objects through PlayerScene, drives them with timed Run calls and simulated
 * key presses, and then checks the clip that is playing, the active state of side objects and the
 * values recorded from BehaviourManager.BehaviourChanged. Each recorded entry is the changed
 * behaviour's _animationName, or null when the behaviour or its name is null.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using static PlayerScene;

public class BehaviourTests : GameTest
{
	[Fact]
	public void ManagerRunsByPriorityRefusesInterruptionKeepsCooldownAndRaisesEvents()
	{
		GameObject boss = MakePlayer(new[] { Clip("Slam", 4, (1, "JOTUN_SWARM")), Clip("Roll", 8), Loop("Idle") }, p =>
		{
			p.tag = "Jotun";
			p.Get<PlayerRollBehaviour>()._animationName = "Roll";
			(p.Get<UninterruptableAttackBehaviour>()._animationName, p.Get<UninterruptableAttackBehaviour>()._cooldown) = ("Slam", 1f);
			p.Get<NothingBehaviour>()._animationName = "Idle";
		}, typeof(PlayerRollBehaviour), typeof(UninterruptableAttackBehaviour), typeof(NothingBehaviour));
		var changes = new List<string>();
		boss.Get<BehaviourManager>().BehaviourChanged += b => changes.Add(b?._animationName);
		GameObject bees = null;
		Engine.Build(() =>
		{
			// The toggle gets the boss's Pawn and the inactive Bees child. The asserts below
			// expect Bees to be active while Slam plays and inactive again after the one-second
			// run.
			SwarmToggle toggle = new GameObject("Swarm").AddComponent<SwarmToggle>();
			(bees = Child(toggle.gameObject, "Bees")).SetActive(false);
			(toggle._swarmObject, toggle._pawn, toggle._swarmDuration) = (bees, boss.Get<Pawn>(), 0.5f);
		});
		Run(0.05f);
		Input.SetKey(KeyCode.Space, true);
		Run(0.1f);
		Input.SetKey(KeyCode.Space, false);
		Assert.Equal(("Slam", true), (boss.Playing(), bees.activeSelf));
		Run(0.3f);
		Assert.Equal("Idle", boss.Playing());
		Input.SetKey(KeyCode.Space, true);
		Run(0.05f);
		Assert.Equal("Roll", boss.Playing());
		Run(1f);
		Assert.False(bees.activeSelf);
		// Every behaviour in the expected list is followed by a null entry. The list ends with
		// Slam again after the one-second run, which is as long as the 1f cooldown set on Slam
		// above.
		Assert.Equal(new[] { "Slam", null, "Idle", null, "Roll", null, "Idle", null, "Slam" }, changes);
	}

	[Fact]
	public void InterruptionEndsTheRunOnceAndTerminateTwiceIsHarmless()
	{
		GameObject p = MakePlayer(new[] { Clip("Roll", 3), Loop("Sprint") }, p =>
		{
			p.Get<PlayerRollBehaviour>()._animationName = "Roll";
			(p.Get<PlayerSprintBehaviour>()._inAnimation, p.Get<PlayerSprintBehaviour>()._animationSpeedModifier) = ("Sprint", 2f);
		}, typeof(PlayerRollBehaviour), typeof(PlayerSprintBehaviour));
		tk2dSpriteAnimationClip sprintClip = p.Get<tk2dSpriteAnimator>().Library.clips[1];
		Input.SetKey(KeyCode.D, true);
		Input.SetKey(KeyCode.L, true);
		Run(0.1f);
		// 20 is the clip's 10 fps times the sprint modifier 2. After the roll interrupts the
		// sprint, the clip is back at 10. The extra Terminate call afterwards leaves it at 10.
		Assert.Equal(20f, sprintClip.fps);
		Input.SetKey(KeyCode.Space, true);
		Run(0.05f);
		Assert.Equal(("Roll", 10f), (p.Playing(), sprintClip.fps));
		p.Get<PlayerSprintBehaviour>().Terminate();
		Assert.Equal(10f, sprintClip.fps);
	}

	[Fact]
	public void DeathStartsAtZeroHealthCannotBeInterruptedAndRunsOncePerDeath()
	{
		GameObject p = MakePlayer(new[] { Clip("Death", 3), Clip("Roll", 3) }, p =>
		{
			p.Get<DeathBehaviour>()._animationName = "Death";
			p.Get<PlayerRollBehaviour>()._animationName = "Roll";
		}, typeof(PlayerRollBehaviour), typeof(DeathBehaviour));
		var changes = new List<string>();
		p.Get<BehaviourManager>().BehaviourChanged += b => changes.Add(b?._animationName);
		Pawn pawn = p.Get<Pawn>();
		Run(0.1f);
		pawn.health = 0f;
		Run(0.1f);
		Input.SetKey(KeyCode.Space, true);
		Run(0.1f);
		Input.SetKey(KeyCode.Space, false);
		Assert.Equal("Death", p.Playing());
		Run(0.5f);
		pawn.health = 50f;
		Run(0.1f);
		pawn.health = 0f;
		Run(0.1f);
		// The Space press during Death adds no Roll entry. The second Death entry comes only after
		// health goes up to 50 and then back to 0.
		Assert.Equal(new[] { "Death", null, "Death" }, changes);
	}
}
