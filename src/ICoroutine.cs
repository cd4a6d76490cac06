using UnityEngine;
using System.Collections;

/// <summary>
/// A coroutine that runs by itself, without a behaviour of the caller's to start it. Every one runs
/// on a single hidden runner, which lives on its own GameObject kept across scene loads.
/// </summary>
public class ICoroutine
{
	private class Runner : MonoBehaviour
	{
	}
	
	private static Runner runner;
	
	private IEnumerator routine;
	
	/// <summary>
	/// Starts routine at once; it runs up to its first yield before Make returns. The runner is
	/// made when first needed, and again after it was destroyed (Unity's == null).
	/// </summary>
	public static ICoroutine Make(IEnumerator routine)
	{
		if(runner == null)
		{
			GameObject go = new GameObject("_ICoroutineRunner");
			Object.DontDestroyOnLoad(go);
			runner = go.AddComponent<Runner>();
		}
		
		ICoroutine coroutine = new ICoroutine();
		coroutine.routine = routine;
		runner.StartCoroutine(routine);
		
		return coroutine;
	}
	
	/// <summary>
	/// Stops the routine where it waits; the rest of it never runs.
	/// </summary>
	public void Kill()
	{
		if(runner != null)
			runner.StopCoroutine(routine);
	}
}
