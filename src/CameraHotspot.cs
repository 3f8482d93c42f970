/*
 * When a collider whose root object's tag contains "Player" enters the trigger, the hotspot either
 * re-enables CameraFollow or snaps the main camera to MOVE_CAMERA_TO. When it snaps, it can also
 * change the field of view and record a look-at target. Update then keeps turning the camera
 * toward that target until CameraFollow is enabled again, which clears the shared fields.
 */
using UnityEngine;

public class CameraHotspot : MonoBehaviour
{
	public Transform MOVE_CAMERA_TO;
	public float CHANGE_FOVY = -1f;
	public bool IS_LOOK_AT_PLAYER = false;
    // Shared by all hotspots, so that the last one entered decides whether the camera looks at
    // the player.
    private static Transform s_camera;
    private static Transform s_target;

	
	private void OnTriggerEnter(Collider pOther)
	{
		if(pOther.transform.root.gameObject.tag.Contains("Player") == true)
		{
			if(this.MOVE_CAMERA_TO == null)
			{
				CameraFollow.Instance.enabled = true;
			}
			else
			{
				Camera.main.transform.position = MOVE_CAMERA_TO.position;
				Camera.main.transform.rotation = MOVE_CAMERA_TO.rotation;
				// -1 means "keep the current field of view".
				if (this.CHANGE_FOVY != -1f) 
				{
					Camera.main.fieldOfView = this.CHANGE_FOVY;
					UtilityGameObject.SetCameraFOVGlobalShader(this.CHANGE_FOVY);
                }
                if(this.IS_LOOK_AT_PLAYER)
                {
                    s_camera = Camera.main.transform;
                    s_target = pOther.transform;
                }
                else
                {
                    s_camera = null;
                    s_target = null;
                }
				// Follow must be off for Update's LookAt branch to run.
				CameraFollow.Instance.enabled = false;
			}
		}
	}

    private void Update()
    {
        if(CameraFollow.Instance.enabled)
        {
            s_camera = null;
            s_target = null;
        }
        else if(s_camera != null && s_target != null)
        {
            s_camera.LookAt(s_target.position);
        }
    }
}
