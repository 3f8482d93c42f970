using UnityEngine;

/// <summary>
/// Holds the server's message until it is shown. It is asked of the server once, after the first
/// Facebook login, when the main menu first looks for it.
/// </summary>
public static class ServerMessages
{
    private static ServerMessage s_msg = null;
    private static bool s_isRequested = false;

    /// <summary>
    /// The message to show, null when there is none (yet).
    /// </summary>
    public static ServerMessage Msg
    {
        get
        {
            if (!s_isRequested && WebDatabase.IsFacebookLogin && FB.IsLoggedIn)
            {
                s_isRequested = true;
                requestMsg();
            }
            return s_msg;
        }
    }

    public static void RemoveMsg()
    {
        s_msg = null;
    }

    private static void requestMsg()
    {
        UtilityWorkerBehaviour worker = UtilityWorkerBehaviour.GetWorker();
        WebDatabase.GetServerMessage(worker, delegate(string pServerAnswer)
        {
            GameObject.Destroy(worker.gameObject);

            if (WebDatabase.ResultCodes.IsAnyError(pServerAnswer))
            {
                Debug.LogError("ServerMessages: " + pServerAnswer);
            }
            else if (pServerAnswer.Length > 0)
            {
                s_msg = parseMsg(pServerAnswer);
            }
        });
    }

    /// <summary>
    /// Message structure: "OfferID#LanguageID#IsEmailRequired(1/0)#AfterLoginHeader#AfterLoginMessage#OnNoEmailPermissionMessage".
    /// </summary>
    private static ServerMessage parseMsg(string pServerAnswer)
    {
        string[] parts = pServerAnswer.Split('#');
        int offerID;
        if (parts.Length != 6 || !int.TryParse(parts[0], out offerID))
        {
            Debug.LogError("ServerMessages: format error: " + pServerAnswer);
            return null;
        }

        ServerMessage msg = new ServerMessage();
        msg.OfferID = offerID;
        msg.LanguageID = parts[1];
        msg.IsEmailRequiredForOffer = parts[2] == "1";
        msg.AfterLoginHeader = parts[3];
        msg.AfterLoginMessage = parts[4];
        msg.OnNoEmailPermissionMessage = parts[5];
        return msg;
    }
}
