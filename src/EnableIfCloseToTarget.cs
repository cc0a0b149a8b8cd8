using UnityEngine;

/// <summary>
/// Toggle an object if close to a designated target,
/// you can set a maximum triggering distance
/// </summary>
public class EnableIfCloseToTarget : MonoBehaviour {
	public GameObject _objectToToggle;
	public float _distance=50.0f;
	public ObjectTarget _target;

	void Update()
	{
		// The closest target is searched with an unlimited range every frame; a gap exactly equal
		// to _distance still counts as close.
		if(Vector2.Distance(transform.position, _target.GetClosestTarget(transform, float.MaxValue).transform.position)>_distance)
		{
			_objectToToggle.SetActive(false);
		}
		else
		{
			_objectToToggle.SetActive(true);
		}
	}
}
