/*
 * Follows the closest target's position plus a lead along the last slide velocity, and the lead
 * lengthens with slide speed.
 */
using UnityEngine;

public class SlideLeadTarget : MonoBehaviour {
	public ObjectTarget _followObject;
	public float _maxLeadDistance = 2.0f;
	public float _minLeadDistance;
	public float _maxVelocity = 1.0f;
	public float _minVelocity;
	public float _adjustSpeed = 8f;

	private bool _isStarted = false;

	private PlayerSlideBehaviour _slideBehaviour;

	private Vector2 _usedLeadTarget;

	void Start()
	{
		Rigidbody2D followTarget = _followObject.GetClosestTarget(transform, float.MaxValue).GetComponent<Rigidbody2D>();
		_slideBehaviour = followTarget.GetComponentInChildren<PlayerSlideBehaviour>();

		transform.position = followTarget.transform.position;

		_usedLeadTarget = Vector2.zero;

		_isStarted = true;
	}

	// Update is called once per frame
	void Update () 
	{
		Rigidbody2D followTarget = _followObject.GetClosestTarget(transform, float.MaxValue).GetComponent<Rigidbody2D>();

		// Speed between _minVelocity and _maxVelocity maps to the lead distance, and Lerp clamps.
		// With speed range 0 to 1 and lead range 0 to 2, a speed of 0.5 gives 1 and a speed of 3
		// gives 2.
		float distance = Mathf.Lerp(_minLeadDistance, _maxLeadDistance, (_slideBehaviour.lastUsedSlideVelocity.magnitude - _minVelocity)/(_maxVelocity - _minVelocity));
		
		Vector2 targetLeadVector = _slideBehaviour.lastUsedSlideVelocity.normalized * distance;

		// The lead moves toward its goal at _adjustSpeed units per second, whatever the size of
		// the gap.
		_usedLeadTarget = _usedLeadTarget + (targetLeadVector - _usedLeadTarget).normalized * _adjustSpeed * Time.deltaTime;

		transform.position = followTarget.position + _usedLeadTarget;
	}

	protected virtual void OnEnable()
	{
		// OnEnable runs before the first Start, so the flag limits re-snapping to later
		// re-enables.
		if(_isStarted)
			Start();
	}
}
