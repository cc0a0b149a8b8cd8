/*
 * Fades a sprite to a new colour over a set time, or switches at once when that time is zero.
 */
using UnityEngine;

public class ChangeColorOnStart : MonoBehaviour {
	public SpriteRenderer _sprite;
	public Color _newColor;
	public float _changeTime;
	private Color _oldColor;
	private float _changeTimer;
	
	void Start(){
		_oldColor = _sprite.color;
		if(_changeTime == 0){
			_sprite.color = _newColor;
		}
		else {
			_changeTimer = _changeTime;
		}
	}
	void Update(){
		if(_changeTimer > 0){
			_changeTimer -= Time.deltaTime;
			_changeTimer = Mathf.Max(_changeTimer, 0);
			
			// The ratio falls from 1 to 0, moving from the old colour to the new.
			_sprite.color = Color.Lerp(_newColor, _oldColor, _changeTimer / _changeTime);
		}
	}
}
