using UnityEngine;

/// <summary>
/// this class is some methods that need for the generic work of ads.
/// </summary>
public static class UtilityMobile
{
	/// <summary>
  /// this method return if particular area was pressed or not
	/// </summary>
  /// <returns><c>true</c>, if touch in area was ised, <c>false</c> otherwise.</returns>
  /// <param name="p_area">area to check</param>
	public static bool IsTouchInArea(Rect p_area)
	{  
		for (int i = 0; i < Input.touchCount; ++i)
		{
        	Touch touch = Input.GetTouch(i);
			// Touch y counts from the bottom, but the banner area uses a top-left origin, so y is
			// flipped before the test.
			if(p_area.Contains(new Vector2(touch.position.x, Screen.height - touch.position.y)))
			{
				return true;
			}
		}	
		return false;
	}
}
