/*
 * Animates a screen transform between an off-screen and an on-screen local pose, showing it only
 * while the main menu shows the configured window with no popup or exit dialog. Init parks and
 * hides the screen, records the collider renderer's starting material, schedules a short load wait
 * and places the anchor at a viewport edge. Update then waits out that delay, keeps the collider
 * and renderers off until the renderer's texture differs from the recorded one, eases the screen
 * in over several frames, and eases it out and deactivates it when the window no longer matches.
 */
using UnityEngine;

/// <summary>
/// Attach this script to the VisualTAP NGUI menu. It moves the VisualTAP webview from one position to another
/// </summary>
public class VisualTAPMyScreenMover : MonoBehaviour 
{
    /// <summary>
    /// Distance in local units within which the screen counts as arrived off-screen.
    /// </summary>
    public const float DIST_EPSILON = 0.1f;
    /// <summary>
    /// Total Euler difference, in degrees, within which the rotation counts as arrived off-screen.
    /// </summary>
    public const float EULER_EPSILON = 1f;
    public enum EAnchor { TOP, LEFT, RIGHT, BOTTOM, TOP_RIGHT, TOP_LEFT, KEEP_POSITION} ;

    public float POSITION_SPEED_IN = 1.0f;
    public float POSITION_SPEED_OUT = 2.0f;
    public float ROTATION_SPEED_IN = 1.0f;
    public float ROTATION_SPEED_OUT = 7.0f;
    public Transform m_screen;
    public Vector3 m_offScreenPos = Vector3.zero;
    public Vector3 m_offScreenEuler = Vector3.zero;
    public Vector3 m_onScreenPos = Vector3.zero;
    public Vector3 m_onScreenEuler = Vector3.zero;
    public Transform m_anchor;
    public Collider m_screenCollider;
    public EAnchor m_anchorDir;

    public Renderer m_optionalRenderer;

    public GUIWindowType m_showInWindow;

    /// <summary>
    /// Euler angles are kept here and interpolated, rather than read back from the rotation, so the
    /// easing runs on the configured values.
    /// </summary>
    private Vector3 m_currEuler = Vector3.zero;
    /// <summary>
    /// Renderer material at Init; cleared once the shown texture changes, which allows the move in.
    /// </summary>
    private Material m_initMaterial;
    private float m_waitForLoadUntil;
    private int m_waitForLoadFrames;
    /// <summary>
    /// Consecutive frames the matching window has been shown; reset in the exit branch.
    /// </summary>
    private int m_stableFrames;

    private void Awake()
    {
        DestroyAll();
    }

    private void Update()
    {
        // Both the time and the frame delay must pass: with 3 frames the counter runs 3, 2, 1, 0
        // before going negative, so Update returns for at least four frames and 0.3 real seconds.
        if(Time.realtimeSinceStartup <= m_waitForLoadUntil || m_waitForLoadFrames >= 0)
        {
            m_waitForLoadFrames--;
            return; // wait for WebView to get set to the initial material
        }

        if(m_screen == null || m_screenCollider == null)
        {
            Debug.LogError("VisualTAPMyScreenMover: lost reference to screen!");
            Destroy(gameObject);
            return;
        }

        // Compares textures rather than materials, since the shown texture changing is what marks
        // the content as loaded.
        if(m_initMaterial != null && m_screenCollider.renderer.sharedMaterial.mainTexture != m_initMaterial.mainTexture)
        {
            m_initMaterial = null; // VisualTAP has been loaded into the view, so movement code can continue
        }

        if(GUIMainMenu.CurrentWindowType == m_showInWindow && !GUIMainMenu.Instance.GetWindow(GUIMainMenu.CurrentWindowType).IsPopupDrawn && !GUIMainMenu.Instance.IsExitDialog) 
        {
            // animation part IN
            m_stableFrames++;
            // The screen appears on the fourth consecutive matching frame or later.
            if(m_stableFrames > 3) // don't show the screen until the current GUI animation has finished
            {
                if(!m_screen.gameObject.activeSelf)
                {
                    m_screen.gameObject.SetActive(true);
                }
                if(m_initMaterial == null)
                {
                    m_screenCollider.enabled = true;
                    m_screenCollider.renderer.enabled = true;
                    if(m_optionalRenderer != null)
                    {
                        m_optionalRenderer.enabled = true;
                    }
                    // Clamp01 keeps the interpolation factor at most 1; at speed 1 and 0.02 s per
                    // frame the screen covers 2% of the remaining distance each frame, easing out
                    // as it nears the target.
                    m_screen.localPosition = Vector3.Lerp(m_screen.localPosition, m_onScreenPos, Mathf.Clamp01(POSITION_SPEED_IN * Time.deltaTime));
                    m_currEuler = Vector3.Lerp(m_currEuler, m_onScreenEuler, Mathf.Clamp01(ROTATION_SPEED_IN * Time.deltaTime));
                    Quaternion rot = m_screen.localRotation;
                    rot.eulerAngles = m_currEuler;
                    m_screen.localRotation = rot;
                }
                else
                {
                    m_screenCollider.enabled = false; // no click detection until the ad is visible
                    m_screenCollider.renderer.enabled = false;
                }
            }
        } 
        else if(m_screen.gameObject.activeSelf)
        {
            m_stableFrames = 0;
            // animation part OUT
            m_screenCollider.enabled = false;
            // The exit uses the faster OUT speeds; the collider goes off first so the screen
            // cannot be clicked while leaving.
            m_screen.localPosition = Vector3.Lerp(m_screen.localPosition, m_offScreenPos, Mathf.Clamp01(POSITION_SPEED_OUT * Time.deltaTime));
            m_currEuler = Vector3.Lerp(m_currEuler, m_offScreenEuler, Mathf.Clamp01(ROTATION_SPEED_OUT * Time.deltaTime));
            Quaternion rot = m_screen.localRotation;
            rot.eulerAngles = m_currEuler;
            m_screen.localRotation = rot;
            // The screen is deactivated only once both position and rotation are within their
            // epsilons of the off-screen pose.
            if((m_screen.localPosition - m_offScreenPos).magnitude <= DIST_EPSILON)
            {
                if((m_currEuler - m_offScreenEuler).magnitude <= EULER_EPSILON)
                {
                    m_screen.gameObject.SetActive(false);
                }
            }
        }
    }

    private void Init()
    {
        // All three references are required; otherwise nothing is prepared and the wait fields
        // keep their defaults.
        if(m_screen != null && m_anchor != null && m_screenCollider != null)
        {
            m_waitForLoadFrames = 3;
            m_waitForLoadUntil = Time.realtimeSinceStartup + 0.3f;
            // The material assigned before loading is stored so Update can tell when the texture
            // has been replaced.
            m_initMaterial = m_screenCollider.renderer.sharedMaterial;
            m_screen.localPosition = m_offScreenPos;
            Quaternion rot = m_screen.localRotation;
            rot.eulerAngles = m_offScreenEuler;
            m_screen.localRotation = rot;
            m_currEuler = m_offScreenEuler;
            m_screen.gameObject.SetActive(false);
            InitAnchor();
        }
        else
        {
            Debug.LogError("VisualTAPMyScreenMover: screen is not set!");
        }
    }

    private void InitAnchor()
    {
        // Viewport coordinates run 0 to 1 across the screen; z = 1 places the point one world unit
        // in front of the main camera.
        Vector3 vpAnchor;
        switch(m_anchorDir)
        {
            case EAnchor.TOP: 
                vpAnchor = new Vector3(0.5f, 1.0f, 1.0f); 
                break;
            case EAnchor.LEFT: 
                vpAnchor = new Vector3(0.0f, 0.5f, 1.0f); 
                break;
            case EAnchor.RIGHT: 
                vpAnchor = new Vector3(1.0f, 0.5f, 1.0f); 
                break;
            case EAnchor.TOP_RIGHT: 
                vpAnchor = new Vector3(1.0f, 1.0f, 1.0f); 
                break;
            case EAnchor.TOP_LEFT: 
                vpAnchor = new Vector3(0.0f, 1.0f, 1.0f); 
                break;
            case EAnchor.BOTTOM: 
                vpAnchor = new Vector3(0.5f, 0.0f, 1.0f); 
                break;
            // KEEP_POSITION, like any unlisted value, leaves the anchor where it is.
            default:
                return;
        }

        vpAnchor = Camera.main.ViewportToWorldPoint(vpAnchor);
        m_anchor.position = vpAnchor;
    }

    private void DestroyAll()
    {
        if(m_screen != null)
        {
            Destroy(m_screen.gameObject);
        }
        Destroy(gameObject);
    }
}
