/*
 * Shakes the main camera while enabled: every interval a new random offset is picked, and Update
 * moves the camera out to it and back to zero within that interval. Intensity drops with each pick
 * so that it reaches zero over the shake time, after which StopShaking recentres the exploration
 * camera; a zero time shakes until disabled.
 */
using UnityEngine;

public class ScreenShake : MonoBehaviour {
	public bool _startAtZeroIntensity;
	
	public float _Time = 1f;
	public float _intensity = 0.5f;
	public float _interval = 0.1f;
	private bool _isQuitting = true;
	
	protected Vector3 _targetPos;
	protected float _shakeTime;
	protected float _usedIntensity;
	protected bool _isShaking = false;

	protected virtual void Start (){ 
		_isQuitting = false;
	}
	protected virtual void OnEnable () {
		StartShaking();
	}
	protected virtual void OnDisable () {
		StopShaking();
	}
	
	void OnApplicationQuit () {
   		_isQuitting = true;
	}
	
	protected virtual void Update () {
		if (_isShaking) {
			_shakeTime += Time.deltaTime;
			// The ratio is 1 (centre) at the start and end of the interval and 0 (full offset)
			// halfway.
			float percentComplete = Mathf.Abs(Mathf.Min(_shakeTime / _interval , 1f) - 0.5f) * 2;
			Camera.main.transform.localPosition = Vector3.Lerp(_targetPos, Vector3.zero, percentComplete);
		}
	}
	protected virtual void ChangeTargetPos() {
		_shakeTime = 0;
		_targetPos = Random.insideUnitCircle * _usedIntensity;
		
		if(_Time > 0) {
			// With time 1, interval 0.1 and intensity 0.5, each pick subtracts 0.05.
			_usedIntensity -= (_interval / _Time)* _intensity;
		}
	}
	
	protected virtual void StartShaking(){
		if(_startAtZeroIntensity) {
			_usedIntensity = 0;
		} else {
			_usedIntensity = _intensity;
		}
		if(_isShaking == false) {
			_isShaking = true;
			ChangeTargetPos();
			InvokeRepeating("ChangeTargetPos", _interval, _interval);
		}
		else {
			CancelInvoke("StopShaking");
		}
		if(_Time > 0){
			Invoke ("StopShaking", _Time);
		}
	}
	protected void StopShaking() {
		_isShaking = false;
		CancelInvoke("ChangeTargetPos");
		CancelInvoke("StopShaking");
		if(_isQuitting == false && JotunUtil.ExplorationCamera != null){
			JotunUtil.ExplorationCamera.transform.localPosition = Vector3.zero;
		}
	}
	public void ChangeUsedIntensity(float intensity){
		_usedIntensity = intensity;
	}
	
}
