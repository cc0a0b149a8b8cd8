using UnityEngine;

/// <summary>
/// Toggle an object if it's going towards a designated target,
/// you can set a maximum triggering distance and a minimum directionality
/// ratio range from 0 to 1.
/// </summary>
public class EnableIfGoingTowardTarget : MonoBehaviour
{
	public GameObject _objectToToggle;
	public float _maxDistance = 50.0f;
	public float _minTowardRatio;
	public ObjectTarget _target;
	Rigidbody2D _rigidbody;

	void Start()
	{
		_rigidbody = GetComponent<Rigidbody2D>();
	}

	void Update()
	{
		Vector2 target = _target.GetClosestTarget(transform, float.MaxValue).transform.position;
		// Cosine of the angle between the velocity and the direction to the target: 1 means moving
		// straight at it, 0 sideways. A zero velocity normalizes to zero, so the dot is 0.
		bool enableObject = Vector2.Dot(_rigidbody.velocity.normalized, (target-_rigidbody.position).normalized) > _minTowardRatio;
		// Both conditions have to hold for the object to be enabled.
		if(!enableObject || Vector2.Distance(transform.position, target)>_maxDistance)
		{
			_objectToToggle.SetActive(false);
		}
		else
		{
			_objectToToggle.SetActive(true);
		}
	}
}
