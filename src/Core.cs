using UnityEngine;

/// <summary>
/// Debug helpers.
/// </summary>
public static class Core
{
	/// <summary>
	/// Logs the managed memory in use; compiled in only where MEMORY_STATS is defined.
	/// </summary>
	[System.Diagnostics.Conditional("MEMORY_STATS")]
	public static void printMemoryStats()
	{
		Debug.Log("Memory in use: " + System.GC.GetTotalMemory(false) / 1024 + " KB");
	}
}
