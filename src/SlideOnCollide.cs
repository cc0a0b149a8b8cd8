using UnityEngine;

/// <summary>
/// An ice surface: the player's body slides along _velocity while it touches it, and the slide
/// fades after it leaves.
/// </summary>
public class SlideOnCollide : BaseOnCollide {
	public Vector2 _velocity;
	public float _startTimeMultiplier = 1f;

	private PlayerSlideBehaviour.SlideData _slide;

	private void Awake(){
		_slide = new PlayerSlideBehaviour.SlideData(_velocity, _startTimeMultiplier);
	}

	protected override void InternalRelayedOnTriggerEnter2D (Collider2D other, Collider2D self){
		PlayerSlideBehaviour slideBehaviour = GetSlideBehaviour(other);
		if(slideBehaviour != null){
			slideBehaviour.StartSliding(_slide);
		}
	}

	protected override void InternalRelayedOnTriggerExit2D (Collider2D other, Collider2D self){
		PlayerSlideBehaviour slideBehaviour = GetSlideBehaviour(other);
		if(slideBehaviour != null){
			slideBehaviour.StopSliding(_slide);
		}
	}

	private PlayerSlideBehaviour GetSlideBehaviour(Collider2D other){
		return other.attachedRigidbody == null ? null : other.attachedRigidbody.GetComponentInChildren<PlayerSlideBehaviour>();
	}
}
