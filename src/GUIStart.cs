/*
 * Startup screen that loads the level named in s_levelToLoad, or "Menu" when that is empty,
 * clearing the name first so it is used once. In the "_Start" scene, Awake disables the component
 * and installs the web request retry handler. A worker's coroutine then re-enables the component
 * after two end-of-frame waits and destroys the worker.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GUIStart : GUIBase
{
  public static string s_levelToLoad = null;

  protected override void BeforeLevelLoad()
  {
  }

  protected override string LoadingMessage
  {
    get
    {
      // While starting, the quality loader's current message is shown instead.
      return (IsStarting ? UtilityQuality.s_currentLoadingMessage : "\n\nLOADING...\nloading level\n");
    }
  }

  protected override void Awake()
  {
	base.Awake();

    if (Application.loadedLevelName == "_Start")
    {
      this.enabled = false;
      UtilityWorkerBehaviour worker = UtilityWorkerBehaviour.GetWorker();
      worker.StartCoroutine(LateEnable(this, worker));

      WebDatabase.SetRequestRetryHandler(WebRequestRetryHandler.Instance);
    }
  }

  protected override void Start()
  {
    base.Start();

    if (string.IsNullOrEmpty(s_levelToLoad))
    {
      LoadLevel("Menu");
    }
    else
    {
      string levelName = s_levelToLoad;
      s_levelToLoad = null;

      LoadLevel(levelName);
    }
  }

  protected override void ApplicationLoadLevel(string p_levelName)
  {
    // This stops coroutines started on this component only; LateEnable runs on the worker.
    StopAllCoroutines();
    Application.LoadLevel(p_levelName);
  }

  IEnumerator LateEnable(GUIStart p_gui, UtilityWorkerBehaviour p_worker)
  {
    yield return new WaitForEndOfFrame();
    yield return new WaitForEndOfFrame();
    p_gui.enabled = true;
    GameObject.Destroy(p_worker.gameObject);
  }
}
