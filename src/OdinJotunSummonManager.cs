/*
 * Summons a batch of pre-placed jotun objects near the closest target, gated by CanSummon, which a
 * batch clears and other code sets again. A batch shuffles both arrays in place and keeps only
 * locations whose distance to the target lies between _minDistance and _maxDistance. It then
 * summons one jotun per repeating invoke, moving it onto a location and re-enabling it.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class OdinJotunSummonManager : MonoBehaviour
{
	public ObjectTarget _target;

	public GameObject[] _jotunSummons;

	public GameObject[] _summonLocations;

	public float _minDistance = 10f;

	public float _maxDistance = 50f;

	public float _inbetweenSummonDelay = 1f;

	private int _summonsLeftToDo;

	private List<GameObject> _randomLocations = new List<GameObject>();

	private bool _canSummon = true;

	public bool CanSummon
	{
		get
		{
			return _canSummon;
		}
		set
		{
			_canSummon = value;
		}
	}

	public void SummonJotuns(int nbSummons)
	{
		if (_canSummon)
		{
			_canSummon = false;
			Shuffle(_jotunSummons);
			Shuffle(_summonLocations);
			_randomLocations = _summonLocations.ToList();
			// The closest target to this manager is looked up twice per location, once for each
			// bound.
			_randomLocations.RemoveAll(s => Vector2.Distance(s.transform.position, _target.GetClosestTarget(transform, float.MaxValue).transform.position) < _minDistance || Vector2.Distance(s.transform.position, _target.GetClosestTarget(transform, float.MaxValue).transform.position) > _maxDistance);
			// The count is limited by the request, the jotun count and the valid locations; asking
			// for 3 with 5 jotuns and 2 valid locations summons 2.
			_summonsLeftToDo = Mathf.Min(nbSummons, _jotunSummons.Length, _randomLocations.Count);
			// The first summon runs at once, then one follows every _inbetweenSummonDelay seconds.
			InvokeRepeating("SummonJotun", 0f, _inbetweenSummonDelay);
		}
	}

	public void SummonJotun()
	{
		if (_summonsLeftToDo == 0)
		{
			// CancelInvoke with no arguments stops every invoke on this component.
			CancelInvoke();
			return;
		}
		// Counts down from the end: with 2 left, indices 1 and then 0 are used.
		GameObject jotun = _jotunSummons[_summonsLeftToDo - 1];
		GameObject location = _randomLocations[_summonsLeftToDo - 1];
		jotun.transform.position = location.transform.position;
		// Disabling then enabling runs the jotun's OnEnable again, even if it was already active.
		jotun.SetActive(false);
		jotun.SetActive(true);
		_summonsLeftToDo--;
	}

	private void Shuffle(GameObject[] gameObjects)
	{
		for (int i = 0; i < gameObjects.Length; i++)
		{
			GameObject swapped = gameObjects[i];
			// The integer Random.Range excludes the upper bound, so each slot swaps with itself or
			// a later one.
			int swapIndex = Random.Range(i, gameObjects.Length);
			gameObjects[i] = gameObjects[swapIndex];
			gameObjects[swapIndex] = swapped;
		}
	}
}
