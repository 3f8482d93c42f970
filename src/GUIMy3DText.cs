/*
 * Draws a text label at the screen position of a world transform. It fades the label out between
 * 50 and 150 units in front of the camera and hides it beyond that.
 */
using UnityEngine;

public class GUIMy3DText : GUIMyElementBase {
	
	public const float FADEOUT_START_DIST = 50F;
	public const float FADEOUT_DIST = 100F;
	public const float FADEOUT_END_DIST = FADEOUT_START_DIST + FADEOUT_DIST;

	Camera mCam;
	Rect mRect;
	string mText;
	string mStyle;
	Transform mTarget;
	
	public GUIMy3DText(string pText, string pStyle, Transform pTarget){
		mText = pText;
		mStyle = pStyle;
		mTarget = pTarget;		
		mRect = new Rect( 0,0,1,1 );
	}
	
	public override void Draw (GUIBase parent) {
		if( GUI.enabled && mTarget != null){
			if( mCam != null ){
				Vector3 wc = mCam.WorldToScreenPoint( mTarget.position );
				if( wc.z > 0 && wc.z < FADEOUT_END_DIST){
					mRect.x = wc.x / Screen.width * GUIConst.SCREEN_WIDTH;
					mRect.y = (Screen.height - wc.y) / Screen.height * GUIConst.SCREEN_HEIGHT + 10f;
					if( wc.z > FADEOUT_START_DIST ){
						Color color = GUI.color;
						// E.g. at depth 100 the color is scaled by 1 - (100-50)/100 = 0.5.
						GUI.color *= 1-Mathf.Clamp01( (wc.z - FADEOUT_START_DIST) / FADEOUT_DIST ) ;
						GUI.Label( mRect, mText, mStyle );
						GUI.color = color;
					}
					else{
						GUI.Label( mRect, mText, mStyle );
					}
				}
			}
			else{
				// Camera.main is cached on the first draw, so the label only appears from the next
				// draw on.
				mCam = Camera.main;
			}
		}
	}
}
