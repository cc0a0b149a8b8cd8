using UnityEngine;

/// <summary>
/// Anchors to the interface camera and pushes each anchor outward past the screen edge by a fixed
/// pixel offset.
/// </summary>
public class UICameraAnchor : tk2dCameraAnchor {
	public bool BleedAnchors = true;
	
	private void Awake(){
		_isChildOfCamera = false;
		AnchorCamera = JotunUtil.UICamera;
		if(BleedAnchors && Application.isPlaying){
			// Left anchors move by positive x, others by negative x; the centre anchor is not
			// moved.
			var xMul = (AnchorPoint == tk2dBaseSprite.Anchor.UpperLeft || AnchorPoint == tk2dBaseSprite.Anchor.MiddleLeft || AnchorPoint == tk2dBaseSprite.Anchor.LowerLeft)? 1 : -1;
			xMul = (AnchorPoint == tk2dBaseSprite.Anchor.MiddleCenter)? 0 : xMul;
			var yMul = (AnchorPoint == tk2dBaseSprite.Anchor.LowerLeft || AnchorPoint == tk2dBaseSprite.Anchor.LowerCenter || AnchorPoint == tk2dBaseSprite.Anchor.LowerRight)? 1 : -1;
			yMul = (AnchorPoint == tk2dBaseSprite.Anchor.MiddleCenter)? 0 : yMul;
			AnchorOffsetPixels = new Vector2(AnchorOffsetPixels.x + (30f*xMul), AnchorOffsetPixels.y + (16.875F*yMul));
			ForceUpdateTransform();
		}
	}
}
