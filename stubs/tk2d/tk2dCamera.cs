// Stand-in for the tk2d 2D Toolkit plug-in: the camera and the camera anchor.
using UnityEngine;

public class tk2dCamera : MonoBehaviour
{
	public float ZoomFactor { get; set; } = 1f;
}

// Keeps its transform at an anchor point of AnchorCamera's view, offset in screen pixels.
public class tk2dCameraAnchor : MonoBehaviour
{
	protected bool _isChildOfCamera;

	public Camera AnchorCamera { get; set; }
	public Vector2 AnchorOffsetPixels { get; set; }
	public tk2dBaseSprite.Anchor AnchorPoint { get; set; } = tk2dBaseSprite.Anchor.UpperLeft;

	private void Update() => ForceUpdateTransform();

	public void ForceUpdateTransform()
	{
		Camera camera = AnchorCamera;
		if (camera == null)
		{
			return;
		}
		// The anchors are ordered bottom row first, left to right; world units per pixel are the view height over Screen.height.
		int anchor = (int)AnchorPoint;
		Vector3 point = camera.ViewportToWorldPoint(new Vector3(anchor % 3 * 0.5f, anchor / 3 * 0.5f, 0f));
		float height = camera.ViewportToWorldPoint(new Vector3(0f, 1f, 0f)).y - camera.ViewportToWorldPoint(new Vector3(0f, 0f, 0f)).y;
		float perPixel = Screen.height > 0 ? height / Screen.height : 0f;
		transform.position = new Vector3(point.x + AnchorOffsetPixels.x * perPixel, point.y + AnchorOffsetPixels.y * perPixel, transform.position.z);
	}
}
