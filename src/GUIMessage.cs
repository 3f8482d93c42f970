using UnityEngine;
using System.Collections;

/// <summary>
/// A timed pop-up message. Messages queue one after another through the static sTimeLastMessage,
/// and each is shown for mTime seconds.
/// </summary>
public class GUIMessage : GUIBase {

	public string mText = string.Empty;
	GUIMyBox mMessageBox;
	
	public float mTime = 3.0f;
	public GUIMyElementBase mFurtherGUI;
	public string mStyle;
	
	/// <summary>
	/// This is the real time at which the most recently queued message ends. It is shared by all
	/// messages.
	/// </summary>
	static float sTimeLastMessage = 0;
	
        /***************************************************************
    * Method: BeforeLevelLoad
    * Description: This function is called before a level is loaded
    * Parameters: none
    * Returns: void
    * Notes: none
    ****************************************************************/
	protected override void BeforeLevelLoad(){
		mMessageBox = null; mStyle = null; mFurtherGUI = null;
	}
	
        /***************************************************************
    * Method: Awake
    * Description: This function doesnt do anything
    * Parameters: none
    * Returns: void
    * Notes: none
    ****************************************************************/
	protected override void Awake(){
	}

        /***************************************************************
    * Method: Start
    * Description: This function calls the function show
    * Parameters: none
    * Returns: void
    * Notes: none
    ****************************************************************/
	protected override void Start(){
		StartCoroutine( Show() );
	}
	
        /***************************************************************
    * Method: Show
    * Description: This function handles setting up the information needed to
                   create an appropriate message box and create said message box
    * Parameters: none
    * Returns: IEnumerator
    * Notes: none
    ****************************************************************/
	protected IEnumerator Show(){
		
		// If an earlier message is still showing, this one waits until it ends and then runs for
		// its own duration. For example, if the earlier message ends at t=10 and this one is
		// created at t=8 with mTime 3, it waits 2s, is shown from t=10, and is destroyed at t=13.
		if( sTimeLastMessage > Time.realtimeSinceStartup){
			float waitTime = sTimeLastMessage - Time.realtimeSinceStartup;
			mTime += Time.realtimeSinceStartup + waitTime;
			sTimeLastMessage = mTime;
			// The wait runs on real time, like the end time, so a paused game does not hold it.
			float showTime = Time.realtimeSinceStartup + waitTime;
			while( Time.realtimeSinceStartup < showTime ){
				yield return null;
			}
		}
		else{
			mTime += Time.realtimeSinceStartup;
			sTimeLastMessage = mTime;
		}
		// mMessageBox stays null while the message waits, so OnGUI draws nothing until its turn
		// comes.
		if( mStyle == null ){
			mMessageBox = new GUIMyBox( GUIConst.MF_POPUP_SMALL_RECT, mText );
		}
		else{
			mMessageBox = new GUIMyBox( GUIConst.MF_POPUP_SMALL_RECT, mText, mStyle );
		}
	}
	
        /***************************************************************
    * Method: Update
    * Description: This function destroys the gui game object
    * Parameters: none
    * Returns: void
    * Notes: none
    ****************************************************************/
	 protected override void Update () {
		// mTime holds the absolute end time once Show has run. Before that it holds a small
		// duration, which is already in the past, so Update could destroy the message if it ran
		// first.
		if( mTime <= Time.realtimeSinceStartup ){
			Destroy( gameObject );
		}
	 }
	
        /***************************************************************
    * Method: OnGUI
    * Description: This function draws the message box and any further elements
    * Parameters: none
    * Returns: void
    * Notes: none
    ****************************************************************/
	protected override void OnGUI () {
		if( mMessageBox != null){
			base.OnGUI();
			GUI.depth = -999; //in foreground
			mMessageBox.Draw( this );
			if( mFurtherGUI != null ){
				mFurtherGUI.Draw( this );
			}
		}
	 }
}
