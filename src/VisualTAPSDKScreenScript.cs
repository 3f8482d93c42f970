/*
 * On Start, this looks up a scene object by a fixed name and destroys its own GameObject if the
 * object is absent. Otherwise, after a 0.1 second delay, it passes its GameObject to that object's
 * addScreen handler through SendMessage, which does not fail when no receiver exists.
 */
using UnityEngine;
using System.Collections;

//-------------------------------------------------------------------
public class VisualTAPSDKScreenScript : MonoBehaviour {

	//-------------------------------------------------------------------
	GameObject myManager;

	//-------------------------------------------------------------------
	void Start () {
		// GameObject.Find returns only active objects, so an inactive manager counts as absent.
		myManager = GameObject.Find("VisualTAPSDK_MANAGER");
		if(myManager == null)
		{
			Destroy(this.gameObject);
		}
		else
		{
			// The coroutine checks the manager again because it may be destroyed during the delay,
			// and a destroyed object compares false.
			StartCoroutine(SendDataToMgr());
		}
	}

	//-------------------------------------------------------------------
	void Update () {
	}

	//-------------------------------------------------------------------
	IEnumerator SendDataToMgr()
	{
		// delay in case this screen came from fallbackscene, so we can dynamically increase PopupScreenList
		yield return new WaitForSeconds (0.1f);	

		//send myself to Manager
		if(myManager)
			myManager.SendMessage("addScreen", this.gameObject, SendMessageOptions.DontRequireReceiver);
		else
			Destroy(this.gameObject);
	}
}
