using System;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of every test: a reset engine before, no logged script error after.
/// </summary>
public abstract class GameTest : IDisposable
{
	protected GameTest()
	{
		Engine.Reset();
		foreach (FieldInfo f in typeof(JotunUtil).GetFields(BindingFlags.Static | BindingFlags.NonPublic)) f.SetValue(null, null);
		JotunUtil.isQuitting = false;
		JotunUtil.CurrentValhallaStatRecorder = null;
		PlayerTarget._playerDecoys.Clear();
		AudioManager.ClearGlobalSoundCooldown();
	}

	public virtual void Dispose() => Assert.True(UnityEngine.Debug.errors.Count == 0, string.Join("\n", UnityEngine.Debug.errors));

	/// <summary>A new object under the parent (or a root), with the given components.</summary>
	protected static GameObject Make(string name, Transform parent = null, params Type[] components)
	{
		var go = new GameObject(name);
		if (parent != null) go.transform.SetParent(parent, false);
		foreach (Type t in components) go.AddComponent(t);
		return go;
	}

	/// <summary>Steps frames of 1/60 s for the given game time.</summary>
	protected static void Run(float seconds) => Engine.Run(seconds);
}
