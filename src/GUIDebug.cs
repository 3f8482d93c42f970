/*
 * Hidden touch-driven debug overlay. For the first 20 real-time seconds after Start it waits for
 * DEBUG_CODE to be tapped in; if that time runs out, it destroys itself and sets s_isNoDebug so
 * later copies destroy themselves too. Once unlocked it survives scene loads, counts FPS, collects
 * Unity log messages into m_debugLog and draws them in a scroll view. Each frame it then checks
 * every registered GUIDebugCode, runs the callback of the first one that completes, and restarts
 * all codes. A touch in the central rect also restarts every code.
 */
using UnityEngine;

using System;
using System.Collections;
using System.Collections.Generic;


public class GUIDebug : MonoBehaviour
{	
	private const float DEBUG_ENABLE_TIME = 20f;
	private const float LINE_HEIGHT = 17f;	
	
	/// <summary>
	/// Unlock sequence: one tap in each corner rect, in the order CheckTouch walks them.
	/// </summary>
	private static GUIDebugCode DEBUG_CODE 				= new GUIDebugCode(1,1,1,1);
	/// <summary>
	/// Set by the first instance to start; any other instance that starts while it is set destroys
	/// its own game object.
	/// </summary>
	private static GUIDebug		s_currInstance			= null;
	/// <summary>
	/// Set once the unlock window expires unused; from then on every new instance destroys itself
	/// in Start.
	/// </summary>
	private static bool			s_isNoDebug				= false;

	private bool 		m_isDebugCodePassed 			= false;
	private float		m_startTime						= -1f;				
  	/// <summary>
  	/// Keys are compared by reference, since GUIDebugCode does not override Equals; m_codeNamesList
  	/// uses the same key objects to name each command.
  	/// </summary>
  	private Dictionary<GUIDebugCode, CodeCallback> 	m_codeList 			= new Dictionary<GUIDebugCode, CodeCallback>();
	private Dictionary<GUIDebugCode, string> 		m_codeNamesList 	= new Dictionary<GUIDebugCode, string>();
	private Vector2		m_scrollPos 					= Vector2.zero;
	/// <summary>
	/// Real time at which the current one-second FPS window ends; -1 makes the first unlocked
	/// Update open a window at once.
	/// </summary>
	private float 		m_FPSTime						= -1f;
	private int			m_FPSCounter					= 0;
	private int			m_FPS							= 0;
	private bool		m_disableCombineMeshes			= false;
	private string 		m_debugLog						= string.Empty;
	private bool		m_showLog						= true;
	private bool		m_isShowObjectsInClearScene		= false;
	
	/// <summary>
	/// Sets the scroll content height in OnGUI; each prepend to m_debugLog raises it.
	/// </summary>
	private int			m_debugLogLineCount				= 0;
	
	
	// DEBUG
	void Start() {
		// Only the first instance registers the log callback and the commands. The callback is
		// live during the unlock window, so messages logged before unlocking already appear in the
		// log.
		if(!s_isNoDebug && s_currInstance == null) {
			s_currInstance = this;
			m_startTime = Time.realtimeSinceStartup;
			Application.RegisterLogCallback(new Application.LogCallback(HandleLog));
			// Each digit is a tap count for one corner, and a 0 skips that corner: (1,0,0,1) is
			// one tap in the first corner and one in the last; (2,1,1,8) is two, one, one, then
			// eight.
			addCode(new GUIDebugCode(1,0,0,1),  code_showCommands, 					"showCommands");
			addCode(new GUIDebugCode(1,0,1,0),  code_forceRecalculateResolution, 	"forceRecalculateResolution");
			addCode(new GUIDebugCode(2,1,1,8),	code_toggleLog, 					"toogleLog");
			addCode(new GUIDebugCode(2,2,2,2),	code_printUrls, 					"printUrls");
			addCode(new GUIDebugCode(3,1,1,7),	code_printResolution,				"printResolution");
			addCode(new GUIDebugCode(3,3,3,3),	code_toggleAntiAlias, 				"toggleAntiAlias");
			addCode(new GUIDebugCode(4,1,1,6),	code_useHalfResolution, 			"useHalfResolution");
			addCode(new GUIDebugCode(4,4,1,1),	code_showObjectsInClearScene, 		"showObjectsInClearScene");
			addCode(new GUIDebugCode(5,5,5,5),	code_printDPI,						"printDPI");
			addCode(new GUIDebugCode(5,1,1,5),	code_useHalfResolutionFullscreen,	"useHalfResolutionFullscreen");
			addCode(new GUIDebugCode(6,1,1,4),	code_goFullscreenLow, 				"goFullscreenLow");
			addCode(new GUIDebugCode(6,6,6,6),	code_rate, 							"rate");
			addCode(new GUIDebugCode(7,1,1,3),	code_goFullscreenMedium, 			"goFullscreenMedium");
			addCode(new GUIDebugCode(8,1,1,2),	code_goFullscreenHigh, 				"goFullscreenHigh");
			addCode(new GUIDebugCode(9,1,1,1),	code_combineMeshes, 				"combineMeshes");
			addCode(new GUIDebugCode(8,8,8,8),	code_printHasRated, 				"printHasRated");
			addCode(new GUIDebugCode(9,9,9,9),	code_resetHasRated, 				"resetHasRated");
		} else {
			Destroy(gameObject);
		}
	}
	
	/// <summary>
	/// Dictionary.Add throws if the same code object is added twice.
	/// </summary>
	private void addCode(GUIDebugCode code, CodeCallback callback, string name) {
		m_codeList.Add(code, callback);
		m_codeNamesList.Add(code, name);
	}
	
	void Update() {
		if(!m_isDebugCodePassed) {
			handleEnterDebugCodeState();
			return;
		}
		
		// A touch in the middle fifth of the screen (40% to 60% on both axes) clears the progress
		// of every code.
		if(UtilityMobile.IsTouchInArea(new Rect(Screen.width * 0.4f, Screen.height * 0.4f, Screen.width * 0.2f, Screen.height * 0.2f))) {
			resetCodes();
			Debug.Log("reset");
		}
		
		// When a window ends, the frames counted in the else branch during it become m_FPS; the
		// frame that rolls the window over is not counted.
		if(m_FPSTime <= Time.realtimeSinceStartup) {
			m_FPSTime = Time.realtimeSinceStartup + 1f;
			m_FPS = m_FPSCounter;
			m_FPSCounter = 0;
		} else {
			m_FPSCounter++;
		}
		
		// Every code advances its own progress each frame. The loop stops after the first
		// callback, because resetCodes has already cleared the others.
		foreach (KeyValuePair<GUIDebugCode, CodeCallback> entry in m_codeList) {
			if(entry.Key.Check()) {
				entry.Value.Invoke();
				resetCodes();
				Debug.Log("exec: " + m_codeNamesList[entry.Key]);
				break;
			}
		}
	}
	
	private void resetCodes() {
		foreach (GUIDebugCode codes in m_codeList.Keys) {
			codes.Reset();
		}
	}
	
	void OnGUI()	{
		if(!m_isDebugCodePassed) {
			return;
		}
		// The lowest depth draws over other OnGUI output.
		GUI.depth = -9999;
		
		string debugLog = "DEBUG: " + m_FPS + " FPS\t\t"+ Screen.width + "x" + Screen.height + "\n";
		
		if(m_disableCombineMeshes) {
			debugLog += "- MESH COMBINING DISABLED\n";
		}
		if(m_showLog) {
			debugLog += m_debugLog;
			Rect viewRect = new Rect(Screen.width * 0.05f, Screen.height * 0.01f, Screen.width * 0.6f, Screen.height * 0.98f);
			
			Rect contentRect = new Rect(viewRect);
			// 32 pixels leave room for the vertical scrollbar.
			contentRect.width -= 32;
			// 34 pixels for the header plus 17 per counted log line: 10 lines give 34 + 170 = 204.
			contentRect.height = 34 + m_debugLogLineCount * LINE_HEIGHT;
			Rect labelRect = new Rect(contentRect);  
			m_scrollPos = GUI.BeginScrollView(viewRect, m_scrollPos, contentRect, GUIConst.FBGUISkin.GetStyle("horizontalscrollbar"), GUIConst.FBGUISkin.GetStyle("verticalscrollbar"));
			GUI.Label(labelRect, debugLog, GUIConst.FBGUISkin.GetStyle("Debug"));
			GUI.EndScrollView();
		} else {
			GUI.Label(new Rect(Screen.width * 0.05f, Screen.height * 0.01f, 200f, 25f), debugLog, GUIConst.FBGUISkin.GetStyle("Debug"));
		}
	}
	
	/// <summary>
	/// Runs after each scene load. It reaches later scenes only because the object was kept with
	/// DontDestroyOnLoad on unlock.
	/// </summary>
	void OnLevelWasLoaded(int level) {
			if(m_disableCombineMeshes) {
				// While mesh combining is switched off, each CombineChildMeshes found in the new
				// scene is disabled and then destroyed.
				foreach (UnityEngine.Object comb in FindObjectsOfType(typeof(CombineChildMeshes))) {
					CombineChildMeshes combChild = comb as CombineChildMeshes;
					if(combChild != null) {
						combChild.enabled = false;
						Destroy(combChild);
					}
				}
			}
			// Objects are listed only after the command has run, and only when the scene just
			// loaded is named _LoadingScene.
			if(m_isShowObjectsInClearScene && Application.loadedLevelName == "_LoadingScene") {
				StartCoroutine(printObjectCount());
			}
	}
	
	IEnumerator printObjectCount() {
		// Waits for the end of the frame before collecting every loaded object.
		yield return new WaitForEndOfFrame();
		UnityEngine.Object[] objects = FindObjectsOfType(typeof(UnityEngine.Object));
		string logString = "Objects Count: " +  objects.Length;
		foreach(UnityEngine.Object obj in objects) {
			logString += "\n\t" + obj;
			m_debugLogLineCount++;
		}
		// Prepended like every other entry, so the newest output sits at the top of the scroll
		// view.
		m_debugLog = logString + "\n" + m_debugLog;
		m_debugLogLineCount++;
	}
	
	
	delegate void CodeCallback();

	
	private void handleEnterDebugCodeState() {
		// The window is measured from Start in real time, so the time scale does not stretch it.
		if(m_startTime + DEBUG_ENABLE_TIME > Time.realtimeSinceStartup) {
			if(DEBUG_CODE.Check()) {
				m_isDebugCodePassed = true;
				DontDestroyOnLoad(gameObject);
			}
		} else {
			// After 20 seconds without the code, the overlay removes itself, detaches the log
			// callback and blocks any later instance.
			Destroy(gameObject);
			Application.RegisterLogCallback(null);
			s_isNoDebug = true;
		}
	}
	
	void HandleLog(string logString, string stackTrace, LogType type) {
		string logEntry = type.ToString() + ": " + logString;
		// Only a repeat of the entry now at the top is dropped; the same message after a different
		// one is logged again.
		if(!m_debugLog.StartsWith(logEntry)) {
			m_debugLog = logEntry + "\n" + m_debugLog;
			m_debugLogLineCount++;
		}
	}
	
	private void code_showCommands() {
		string log = string.Empty;
		foreach (KeyValuePair<GUIDebugCode, string> entry in m_codeNamesList) {
			// Each line shows the digit string from GUIDebugCode.ToString and the registered name,
			// e.g. "2*1*1*8 toogleLog".
			log += "\n" + entry.Key + " " + entry.Value;
			m_debugLogLineCount++;
		}
		m_debugLog = log + "\n" + m_debugLog;
		m_debugLogLineCount++;
	}
	
	private void code_toggleLog() {
		m_showLog = !m_showLog;
	}
	
	private void code_combineMeshes() {
		m_disableCombineMeshes = !m_disableCombineMeshes;
	}
	
	private void code_printHasRated() {
		m_debugLog = "HAS_RATED == " + DatabaseDeprecated.Instance.GetBool(DatabaseDeprecated.Variable.HAS_RATED) + "\n" + m_debugLog;
		m_debugLogLineCount++;
	}
	
	private void code_resetHasRated() {
		DatabaseDeprecated.Instance.SetBool(DatabaseDeprecated.Variable.HAS_RATED, false);
	}
	
	private void code_forceRecalculateResolution() {
		GUIConst.Resolution.ForceRecalculate();
	}
	
	private void code_printUrls() {
		Debug.LogError("absoluteURL:" + Application.absoluteURL + "\n" +
						"srcValue:" + Application.srcValue);
	}
	
	private void code_printResolution() {
		Resolution[] resolutions = Screen.resolutions;
		// The first line is the count of supported resolutions, followed by one width x height
		// line for each.
		string debugLog = resolutions.Length.ToString();
		foreach(Resolution resolution in resolutions) {
			debugLog += "\n" + resolution.width + "x" + resolution.height;
			m_debugLogLineCount++;
		}
		m_debugLog = debugLog + "\n" + m_debugLog;
		m_debugLogLineCount++;
	}
	private void code_printDPI() {
		m_debugLog = "GUIConst.DPI: " + GUIConst.DPI + " Screen.DPI: " + Screen.dpi + "\n" + m_debugLog;
		m_debugLogLineCount++;
	}
	private void code_useHalfResolution() { 
		// Halves the current size, e.g. 1920x1080 becomes 960x540, windowed.
		Screen.SetResolution((int)(Screen.width * 0.5f), (int)(Screen.height * 0.5f), false);
	}
	
	private void code_useHalfResolutionFullscreen() {
		Screen.SetResolution((int)(Screen.width * 0.5f), (int)(Screen.height * 0.5f), true);
	}
	
	private void code_goFullscreenLow() {
		int i = 0;
		Screen.SetResolution(Screen.resolutions[i].width, Screen.resolutions[i].height, true);
	}
	
	private void code_rate() {
		UtilityPlatform.RateBtn();
	}
	
	private void code_goFullscreenMedium() {
		// Middle index, rounded up: 5 entries give 4*0.5+0.5 = 2.5, truncated to 2; 4 entries give
		// 2.
		int i = (int)((Screen.resolutions.Length - 1) * 0.5f + 0.5f);
		Screen.SetResolution(Screen.resolutions[i].width, Screen.resolutions[i].height, true);
	}
	
	private void code_goFullscreenHigh() {
		int i = Screen.resolutions.Length - 1;
		Screen.SetResolution(Screen.resolutions[i].width, Screen.resolutions[i].height, true);
	}
	
	private void code_toggleAntiAlias() {
		// Any value other than 8, such as 2 or 4, switches to 8; only 8 switches to 0.
		if(QualitySettings.antiAliasing == 8) {
			QualitySettings.antiAliasing = 0;
		} else {
			QualitySettings.antiAliasing = 8;
		}
	}
	
	private void code_showObjectsInClearScene() {
		m_isShowObjectsInClearScene = true;
	}
}

/// <summary>
/// Four-digit tap code on four screen-corner rects, matched step by step across frames through
/// CheckTouch.
/// </summary>
public class GUIDebugCode
{			
	private int[] 	m_digits;
	/// <summary>
	/// Index of the next digit to match; reaching 4 means the code is complete.
	/// </summary>
	private int		m_correctDigits		= 0; 
	private int		m_currTouchCount	= 0;
	/// <summary>
	/// Keeps one held touch from counting more than once; cleared once no touch is present.
	/// </summary>
	private bool	m_isTouchDown		= false;

	public GUIDebugCode(int digit1, int digit2, int digit3, int digit4) {
		m_digits = new int[4];
		m_digits[0]	= digit1;
		m_digits[1]	= digit2;
		m_digits[2]	= digit3;
		m_digits[3]	= digit4;
	}
	/// <summary>
	/// m_isTouchDown is left as it is, so a touch still held at reset cannot count until it is
	/// released.
	/// </summary>
	public void Reset() {
		m_correctDigits = 0;
		m_currTouchCount = 0;
	}
	
	public override string ToString() {
		return m_digits[0] + "*" + m_digits[1] + "*" + m_digits[2] + "*" + m_digits[3];
	}
	
	public bool Check() {
		bool result = false;
		
		// Touch
		result |= CheckTouch();
		
		return result;
	}
	
	public bool CheckTouch() {
		// Completion is reported on the call after the last digit matched, and the code resets
		// itself at that point.
		if(m_correctDigits == m_digits.Length) {
			Reset();
			return true;
		}	
		for(int index = 0; index < m_digits.Length; index++) {
			if(m_correctDigits == index) {
				Rect rect;
				// The corners are visited in order: the rect at the origin, then far x, then far x
				// and y, then far y. Each rect covers 20% of the screen on each axis.
				switch(index) {
					case 0:
						rect = new Rect(0f, 0f, 0.2f * Screen.width, 0.2f * Screen.height);
						break;
					case 1:
						rect = new Rect(0.8f * Screen.width, 0, 0.2f * Screen.width, 0.2f * Screen.height);
						break;
					case 2:
						rect = new Rect(0.8f * Screen.width, 0.8f * Screen.height, 0.2f * Screen.width, 0.2f * Screen.height);
						break;
					default:
						rect = new Rect(0f, 0.8f * Screen.height, 0.2f * Screen.width, 0.2f * Screen.height);
						break;
				}
				if(checkRect(rect, m_digits[index], index + 1)) {
					// Stops after one advance, so at most one digit is matched per frame.
					break;
				}
			}
		}
		return false;
	}
	
	private bool checkRect(Rect rect, int targetDigit, int nextDigitIndexToCheck) {
		// A zero digit needs no tap and moves straight on to the next corner.
		if(targetDigit == 0) {
			m_correctDigits = nextDigitIndexToCheck;
			m_currTouchCount = 0;
			return true;
		}
		if(Input.touches.Length > 0 && !m_isTouchDown) {
			if(UtilityMobile.IsTouchInArea(rect)) {
				m_currTouchCount++;
				m_isTouchDown = true;
				if(m_currTouchCount == targetDigit) {
					Debug.Log(ToString() +" "+ m_correctDigits);
					m_correctDigits = nextDigitIndexToCheck;
					m_currTouchCount = 0;
					return true;
				}
			} else {
				// A touch outside the expected corner throws away all progress, so a wrong tap
				// restarts this code from its first digit.
				m_correctDigits = 0;
				m_currTouchCount = 0;
				m_isTouchDown = false;
			}
		} else if(Input.touches.Length == 0) {
			m_isTouchDown = false;
		}
		return false;
	}
}
