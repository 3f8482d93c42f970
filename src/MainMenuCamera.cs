/*
 * Drives the main-menu camera. Each frame it eases the camera toward the position and rotation
 * chosen by the current State. In the default and zoom states, the user can drag horizontally on
 * the player character to spin it. A zoom state returns to STATE_DEFAULT after three real-time
 * seconds. The camera's field of view is pushed to a global shader value every frame.
 */
using UnityEngine;

public class MainMenuCamera : MonoBehaviour
{
	private const float ZOOM_IN_TIME = 3f;
	private const float CAM_V_SMOOTH_TIME = 1f;
	private const float CAM_ROT_SMOOTH_TIME = 1f;
	
	private static MainMenuCamera s_instance = null;

    /// <summary>
    /// Indexed by (int)State, so this array and CAM_ROT_ARRAY need one entry per State member, in
    /// enum order; adding a state without an entry throws IndexOutOfRangeException in Update.
    /// </summary>
    private Vector3[] CAM_POS_ARRAY = {
        new Vector3(2.15f, 1.8f, 3.04f),
        new Vector3(1.300221f, 1.207615f, 2.027778f),
        new Vector3(1.6f, 1f, 0.3f),
        new Vector3(0.57f, 1.32f, 1.25f),
        new Vector3(0.65f, 0.87f, 1.3f),
        new Vector3(0.41f, 1.49f, 0.89f),
        new Vector3(0.57f, 0.81f, 1.25f)
    };
	
	private Quaternion[] CAM_ROT_ARRAY = {
		Quaternion.Euler(8.22f, 214.27f, 0.7344382f),
        Quaternion.Euler(7.475741f, 208.5577f, 0f),
		Quaternion.Euler(8.22f, 196.20f, 0.7344382f),
		Quaternion.Euler(7.475741f, 208.5577f, 0f),
		Quaternion.Euler(24.99f, 209.07f, 0.36f),
		Quaternion.Euler(2.18f, 208.4f, 0.61f),
		Quaternion.Euler(18f, 208.4f, 0.734f)
    };

	private State m_currentState;
	private float m_stateStartTime = -1f;
	
	private GameObject m_playerChar;
	private SkinnedMeshRenderer m_playerCharRenderer;
	
	private float m_lastMousePos = -1f;
	private bool m_isDragStarted = false;
	private Vector3 m_currCamV = Vector3.zero;

    private float m_mouseRotSpeed = -1f;

	private float MOUSE_ROTATION_SPEED
	{
		get
		{
			if(m_mouseRotSpeed == -1f)
			{
				// A drag across the full screen width turns the character 700 degrees; at width
				// 1400 that is 0.5 degrees per pixel. The value is computed on first read only.
				m_mouseRotSpeed = 700f / Screen.width;
			}
			return m_mouseRotSpeed;
		}
	}

    public static MainMenuCamera Instance
    {
        get
        {
            if (s_instance == null)
                s_instance = Camera.main.gameObject.AddComponent<MainMenuCamera>();
            return s_instance;
        }
    }
	
	public void SetState(State state)
	{
		m_currentState = state;
		// Uses real time, so the zoom timeout ignores Time.timeScale.
		m_stateStartTime = Time.realtimeSinceStartup;
	}

	void Update()
	{
		Vector3 targetCamPos = CAM_POS_ARRAY[(int)m_currentState];
		Quaternion targetCamRot = CAM_ROT_ARRAY[(int)m_currentState];
		
		transform.position = Vector3.SmoothDamp(transform.position, targetCamPos, ref m_currCamV, CAM_V_SMOOTH_TIME);
		// A factor of deltaTime per frame moves a fixed share of the remaining angle, so the
		// rotation approaches its target gradually rather than landing at a set time.
		transform.rotation = Quaternion.Slerp(transform.rotation, targetCamRot, CAM_ROT_SMOOTH_TIME * Time.deltaTime);
		
		switch(m_currentState)
		{
		case State.STATE_LOADING:
			break;
		case State.STATE_ZOOM_TOP:
		case State.STATE_ZOOM_PANTS:
		case State.STATE_ZOOM_FACE:
        case State.STATE_ZOOM_SHOES:
			if(Time.realtimeSinceStartup - m_stateStartTime > ZOOM_IN_TIME)
			{
				SetState(State.STATE_DEFAULT);
			}
			handlePlayerCharacterRotation();
			break;
		case State.STATE_DEFAULT:
			handlePlayerCharacterRotation();
			break;
			
		}
		
		UtilityGameObject.SetCameraFOVGlobalShader(camera.fieldOfView);
	}
	
	private void handlePlayerCharacterRotation()
	{
		if(Input.GetMouseButtonDown(0))
		{
			// The player and its renderer are looked up on the first click.
			if(m_playerChar == null || m_playerCharRenderer == null)
			{
				m_playerChar = GameObject.FindWithTag("Player");
                m_playerCharRenderer = m_playerChar.GetComponent<SkinnedMeshRenderer>();
			}

			Ray testRay = camera.ScreenPointToRay(Input.mousePosition);
			// The test uses the renderer's axis-aligned bounding box, so a click just outside the
			// mesh but inside its box still starts a drag.
			if( m_playerCharRenderer.bounds.IntersectRay(testRay) == true )
			{
				m_isDragStarted = true;
			}
		}
		else if(m_isDragStarted && Input.GetMouseButton(0))
		{
			// m_lastMousePos was set on the previous call, including the button-down frame, so the
			// first delta is measured from the click point; moving the mouse right gives a
			// negative amount.
			float rotAmount = (m_lastMousePos - Input.mousePosition.x);
            m_playerChar.transform.Rotate(Vector3.up, rotAmount * this.MOUSE_ROTATION_SPEED);
		}
		else
		{
			m_isDragStarted = false;
		}
		
		// Updated on every call, even when no drag is active, so a new drag never uses a stale
		// position.
		m_lastMousePos = Input.mousePosition.x;
	}
	

	
	public enum State
	{
		STATE_LOADING,
		STATE_DEFAULT,
		STATE_TV,
		STATE_ZOOM_TOP,
		STATE_ZOOM_PANTS,
		STATE_ZOOM_FACE,
        STATE_ZOOM_SHOES
    }
}
