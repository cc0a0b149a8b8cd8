/*
 * Checks engine-level components one by one: DelayedDisable's timer, DamageOnCollide through the
 * physics step, PauseOnEnable's real-time freeze, and ChangeScene's delayed load. Each test builds
 * objects, advances with Run and asserts just before and after the relevant time.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// The engine stand-in's main paths: timers, physics messages, coroutines, scenes.
/// </summary>
public class EngineTests : GameTest
{
	[Fact]
	public void DelayedDisableHidesItsObjectOnlyAfterTheDelay()
	{
		GameObject go = Make("Effect");
		go.SetActive(false);
		// The component is added while inactive, so SetActive(true) enables it and starts the
		// timer.
		go.AddComponent<DelayedDisable>()._timeBeforeDisable = 0.5f;
		go.SetActive(true);
		Run(0.45f);
		Assert.True(go.activeSelf);
		Run(0.1f);
		Assert.False(go.activeSelf);
	}

	[Fact]
	public void DamageOnCollideHurtsTheOverlappedBodyOnceThroughThePhysicsStep()
	{
		Pawn attacker = null, target = null;
		Engine.Build(() =>
		{
			GameObject body = Make("Attacker", null, typeof(Rigidbody2D));
			attacker = Make("Pawn", body.transform, typeof(Pawn)).GetComponent<Pawn>();
			attacker._damage = 25f;
			// The trigger hitbox on the attacker overlaps the target's box, which sits 0.5 away.
			Make("Hitbox", body.transform, typeof(CircleCollider2D), typeof(DamageOnCollide)).GetComponent<Collider2D>().isTrigger = true;
			GameObject other = Make("Target", null, typeof(Rigidbody2D));
			other.transform.position = new Vector3(0.5f, 0f, 0f);
			target = Make("Pawn", other.transform, typeof(Pawn)).GetComponent<Pawn>();
			Make("Body", other.transform, typeof(BoxCollider2D));
		});
		Run(0.5f);
		// 100 minus 25 is 75: one hit over 30 frames.
		Assert.Equal(75f, target.health);
		Assert.Equal(100f, attacker.health);
	}

	[Fact]
	public void PauseOnEnableFreezesTimeForItsRealTimePause()
	{
		GameObject go = Make("Pause");
		go.SetActive(false);
		go.AddComponent<PauseOnEnable>()._pauseTime = 0.2f;
		go.SetActive(true);
		Assert.Equal(0f, Time.timeScale);
		Run(0.1f);
		Assert.Equal(0f, Time.timeScale);
		// With the time scale at 0, game time does not advance while Run steps.
		Assert.Equal(0f, Time.time);
		Run(0.15f);
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void ChangeSceneLoadsItsSceneAfterTheDelayKeepingDontDestroyOnLoadObjects()
	{
		SceneManager.Register("Next", () => Make("NextRoot"));
		GameObject kept = Make("Kept"), old = Make("Old");
		Object.DontDestroyOnLoad(kept);
		old.SetActive(false);
		ChangeScene change = old.AddComponent<ChangeScene>();
		change._levelToLoad = "Next";
		change._loadDelay = 0.5f;
		old.SetActive(true);
		Run(0.4f);
		Assert.True(old != null);
		Run(0.2f);
		// A destroyed object compares equal to null through ==.
		Assert.True(old == null);
		Assert.True(kept != null);
		Assert.NotNull(GameObject.Find("NextRoot"));
	}
}
