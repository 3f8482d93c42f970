/*
 * Persistent component that re-sends failed form posts, queued per URI, waiting longer after each
 * failure. Retry enqueues a packet and enables the component. Update then posts queued data one
 * packet at a time and disables the component once the packet count reaches zero, which also stops
 * OnGUI from drawing its out-of-sync notice. m_failCount, m_packetsToSend and m_nextRequestTime
 * are shared across all URIs.
 */
using UnityEngine;
using System.Collections.Generic;

public class WebRequestRetryHandler : MonoBehaviour, IWebRequestRetryHandler 
{
    #region members
	private	const		float									RETRY_OFFSET_MIN	=	5.0f;
	private	const		float									RETRY_OFFSET_MAX	=	50.0f;
	
	/// <summary>
	/// One queue per URI; the first packet stays in DataList while it is being sent and is removed
	/// only after a successful response.
	/// </summary>
	private				Dictionary<string, Requests>			m_pendingRequests		=	new Dictionary<string, Requests>();
	private				int										m_failCount				=	0;
	private				int										m_packetsToSend			=	0;
	private				float									m_nextRequestTime		=	-1.0f;
	
	private				bool									m_isExpanded			=	false;

    private             Color                                   m_color                 =   new Color(1, 0.32f, 0.32f, 1);

    class Requests
    {
        public Requests()
        {
            www = null;
            DataList = new List<WWWForm>();
        }

        public WWW www { get; set; }
        public List<WWWForm> DataList { get; private set; }
    }

    #endregion

    #region init
    private static WebRequestRetryHandler s_instance = null;
    static public WebRequestRetryHandler Instance
    {
        get
        {
            if (s_instance == null)
            {
                s_instance = new GameObject("WebRequestRetryHandler").AddComponent<WebRequestRetryHandler>();
                DontDestroyOnLoad(s_instance.gameObject);
                // Starts disabled, so Update and OnGUI run only after the first Retry.
                s_instance.enabled = false;
            }

            return s_instance;
        }
    }
    #endregion

	public void Retry(string p_uri, WWWForm p_data, bool p_isUseLatest)
	{
		this.enabled			= true;

		// Counts the original failure, which lengthens the delay applied if a resend also fails.
		++m_failCount;
		++m_packetsToSend;
		
		if (!m_pendingRequests.ContainsKey(p_uri))
		{
			m_pendingRequests.Add(p_uri, new Requests());
		}

        // only send the latest data for same uri if isUseLatest = true and cancel all pending uris
        if (p_isUseLatest)
        {
            // Cancels any in-flight request and removes the queued packets from the count.
            if (m_pendingRequests[p_uri].www != null)
            {
                m_pendingRequests[p_uri].www.Dispose();
            }
            m_pendingRequests[p_uri].www = null;
            m_packetsToSend -= m_pendingRequests[p_uri].DataList.Count;

            m_pendingRequests[p_uri].DataList.Clear();
        }
        
        m_pendingRequests[p_uri].DataList.Add(p_data);
	}
	
	private void Update()
    {
        // Handles at most one URI per frame: the loop stops at the first in-flight request it
        // finds, or right after starting one new request.
        foreach(KeyValuePair<string, Requests> r in m_pendingRequests)
        {
            Requests reqs = r.Value;
            if (reqs.www != null)
            {
                if (reqs.www.isDone)
                {
                    if (!string.IsNullOrEmpty(reqs.www.error))
                    {
						reqs.www			=	null;
						// The wait grows by 5 seconds per counted failure, capped at 50: a fail
						// count of 3 waits 15 seconds, and a count of 10 or more waits 50.
						m_nextRequestTime	=	Time.realtimeSinceStartup + Mathf.Min(RETRY_OFFSET_MAX, RETRY_OFFSET_MIN * m_failCount);
						++m_failCount;
                    }
                    else
                    {
                        reqs.www = null;
                        --m_packetsToSend;
                        m_failCount = 0;
                        // Success clears the backoff, so the next queued packet can go out
                        // immediately.
                        m_nextRequestTime = Time.realtimeSinceStartup;

                        if (reqs.DataList.Count > 0)
                        {
                            reqs.DataList.RemoveAt(0);
                        }
                        
                        if (m_packetsToSend == 0)
                        {
                            this.enabled = false;
                        }
                    }
                }
                break;
            }
            else
            {
                // now go ahead and execute the next http post request
                if (reqs.DataList.Count > 0 && m_nextRequestTime <= Time.realtimeSinceStartup)
                {
                    reqs.www = new WWW(r.Key, reqs.DataList[0]);
                    break;
                }
            }
        }
    }
	
	private void OnGUI()
    {
        GUI.depth                                               =   -200;
        GUI.skin                                                =   GUIConst.FBGUISkin;
        GUI.matrix                                              =   GUIConst.GUI_MATRIX;
        
        GUI.color                                               =   m_color;
        GUI.Box(GUIConst.Rects.RETRY_WWW_INFO_BOX, "out of\nsync");

        if (m_isExpanded)
        {
            if (GUI.Button(GUIConst.Rects.RETRY_WWW_INFO_EXPAND_BTN_OPENED, string.Empty, "verticalscrollbarupbutton"))
            {
                m_isExpanded                                    =   false;
            }

            // The time to the next attempt is shown in whole seconds, truncated toward zero by the
            // int cast.
            GUI.Box(GUIConst.Rects.RETRY_WWW_INFO_BOX_EXPANDED, m_failCount + " failed attempts\n" + m_packetsToSend + " packets to send\nnext attempt in " + (int)(m_nextRequestTime - Time.realtimeSinceStartup) + "s");
        }
        else
        {
            if (GUI.Button(GUIConst.Rects.RETRY_WWW_INFO_EXPAND_BTN_OPENED, string.Empty, "verticalscrollbardownbutton"))
            {
                m_isExpanded                                    =   true;
            }
        }
    }
}
