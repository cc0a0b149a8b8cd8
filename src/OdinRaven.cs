/*
 * On the GetDirection button, sends a raven sprite across the screen toward the active target
 * location. It starts on the side opposite the target, flies along the camera-to-target direction,
 * and hides after passing the camera and leaving the viewport margin.
 */
using UnityEngine;
using Rewired;

public class OdinRaven : MonoBehaviour
{
	public float _ravenSpeed = 0.5f;
	private tk2dSprite _sprite;
	private bool _isActive;
	private Vector2 _targetLocation;
	private Vector2 _ravenStart;
	private Vector2 _direction;
	private TargetLocationsManager _targetLocationManager;

	private void Start()
	{
		_sprite = GetComponentInChildren<tk2dSprite>();
		_sprite.gameObject.SetActive(false);
		_targetLocationManager = JotunUtil.TargetLocationsManager;
	}

	private void Update()
	{
		if (!_isActive && JotunUtil.Input.GetButtonDown("GetDirection", false))
		{
			_isActive = true;
			_targetLocation = _targetLocationManager.GetActiveTargetLocation();
			Vector2 cameraPosition = JotunUtil.ExplorationCamera.transform.position;
			_direction = (_targetLocation - cameraPosition).normalized;
			// A direction of (1,0) starts the raven at viewport x -0.1, just left of the screen.
			_ravenStart = Camera.main.ViewportToWorldPoint(0.5f * Vector2.one - 0.6f * _direction);
			_sprite.gameObject.SetActive(true);
			transform.position = new Vector3(_ravenStart.x, _ravenStart.y, transform.position.z);
			transform.rotation = Quaternion.FromToRotation(Vector3.up, _direction);
		}
		if (_isActive)
		{
			transform.position += (Vector3)_direction * _ravenSpeed * Time.deltaTime;
			// Leaving the 0.6 margin hides the raven only once it is past the camera's position,
			// so it crosses the screen first.
			if (Vector2.Dot(_direction, (Vector2)transform.position - (Vector2)JotunUtil.ExplorationCamera.transform.position) > 0.0f)
			{
				Vector2 viewportPosition = Camera.main.WorldToViewportPoint(transform.position);
				if (Mathf.Abs(viewportPosition.x - 0.5f) > 0.6f || Mathf.Abs(viewportPosition.y - 0.5f) > 0.6f)
				{
					_isActive = false;
					_sprite.gameObject.SetActive(false);
				}
			}
		}
	}
}
