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
			// Left anchors move by positive x, right ones by negative x; lower anchors by positive y,
			// upper ones by negative y. Centre columns and middle rows are not moved on that axis.
			var xMul = (AnchorPoint == tk2dBaseSprite.Anchor.UpperLeft || AnchorPoint == tk2dBaseSprite.Anchor.MiddleLeft || AnchorPoint == tk2dBaseSprite.Anchor.LowerLeft)? 1 : -1;
			xMul = (AnchorPoint == tk2dBaseSprite.Anchor.MiddleCenter || AnchorPoint == tk2dBaseSprite.Anchor.UpperCenter || AnchorPoint == tk2dBaseSprite.Anchor.LowerCenter)? 0 : xMul;
			var yMul = (AnchorPoint == tk2dBaseSprite.Anchor.LowerLeft || AnchorPoint == tk2dBaseSprite.Anchor.LowerCenter || AnchorPoint == tk2dBaseSprite.Anchor.LowerRight)? 1 : -1;
			yMul = (AnchorPoint == tk2dBaseSprite.Anchor.MiddleCenter || AnchorPoint == tk2dBaseSprite.Anchor.MiddleLeft || AnchorPoint == tk2dBaseSprite.Anchor.MiddleRight)? 0 : yMul;
			AnchorOffsetPixels = new Vector2(AnchorOffsetPixels.x + (30f*xMul), AnchorOffsetPixels.y + (16.875F*yMul));
			ForceUpdateTransform();
		}
	}
}
