/*
 * Flashes a tk2d sprite to a colour when its pawn takes positive damage while vulnerable, then
 * fades back to the base colour over the animation time in LateUpdate. Colour writes are skipped
 * while the renderer is hidden, and a flag remembers to restore the base colour once it shows
 * again.
 */
using UnityEngine;

public class FlashWhenDamaged : MonoBehaviour {
	public Color _flashColor;
	public float _animationTime;
	
	private bool _isFlashing;
	private float _animationTimer;
	
	private Pawn _pawn;
	private bool _updateNextTimeMeshRendererIsEnabled;
	
	private tk2dSprite _sprite;
	
	private void Awake () {
		_sprite = GetComponent <tk2dSprite>();
		
		var rBody = GetComponentInParent <Rigidbody2D>().transform;
		_pawn = rBody.GetComponentInChildren <Pawn>();
		_animationTimer = _animationTime;
	}
	private void OnEnable () {
		_pawn.Damaged += StartFlash;
		_animationTimer = _animationTime;
	}

	private void OnDisable () {
		_pawn.Damaged -= StartFlash;
		if(_isFlashing){
			_sprite.color = _sprite.baseColor;
			_updateNextTimeMeshRendererIsEnabled = false;
		}
	}

	private void LateUpdate () {
		if(_isFlashing){
			if(_animationTimer < _animationTime){
				_animationTimer += Time.deltaTime;
				if(_sprite.CachedRenderer.enabled){
					_sprite.color = Color.Lerp(_flashColor, _sprite.baseColor, _animationTimer / _animationTime);
				}
			}
			else {
				if(_sprite.CachedRenderer.enabled){
					_sprite.color = _sprite.baseColor;
				}
				_isFlashing = false;
			}
			// Set while hidden so the branch below restores the base colour once the renderer is
			// enabled again.
			_updateNextTimeMeshRendererIsEnabled = !_sprite.CachedRenderer.enabled;
		}
		else if(_updateNextTimeMeshRendererIsEnabled && _sprite.CachedRenderer.enabled){
			_sprite.color = _sprite.baseColor;
			_updateNextTimeMeshRendererIsEnabled = false;
		}
	}
	
	
	private void StartFlash(DamageDefine damageDefine){
		if(damageDefine.damage > 0 && !_pawn.isInvulnerable){
			_sprite.color = _flashColor;
			_animationTimer = 0;
			_isFlashing = true;
		}
	}
}
