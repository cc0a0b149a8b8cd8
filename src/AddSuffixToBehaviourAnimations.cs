/*
 * Once at Start, appends one randomly chosen entry of _availableSuffixes to the _animationName of
 * every BaseBehaviour below this object, inactive ones included.
 */
using UnityEngine;

public class AddSuffixToBehaviourAnimations : MonoBehaviour
{
	public string[] _availableSuffixes;

	private void Start()
	{
		string suffix = _availableSuffixes[Random.Range(0, _availableSuffixes.Length)];
		foreach (BaseBehaviour baseBehaviour in GetComponentsInChildren<BaseBehaviour>(true))
		{
			baseBehaviour._animationName += suffix;
		}
	}
}
