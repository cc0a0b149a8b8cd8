using UnityEngine;

/// <summary>
/// Sorts its sprite by height: each frame its local depth is set from its world height, so lower
/// objects draw in front within their parent's layer.
/// </summary>
public class SpriteSortLocation : MonoBehaviour
{
	public float _depthPerHeight = 0.01f;

	/// <summary>
	/// In Update, so scripts copying the depth in LateUpdate read this frame's value.
	/// </summary>
	private void Update()
	{
		Vector3 localPosition = transform.localPosition;
		transform.localPosition = new Vector3(localPosition.x, localPosition.y, transform.position.y * _depthPerHeight);
	}
}
