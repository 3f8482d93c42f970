/*
 * Button handlers that open Android market pages through Application.OpenURL. RateBtn first stores
 * HAS_RATED as true in DatabaseDeprecated.
 */
using UnityEngine;

public static class UtilityPlatform
{
    public static void RateBtn()
    {
        DatabaseDeprecated.Instance.SetBool(DatabaseDeprecated.Variable.HAS_RATED, true);
        Application.OpenURL("market://details?id=com.example.MadFreebordingFree");
    }
    
    public static void MoreGamesBtn()
    {
        Application.OpenURL("market://search?q=pub:Example Developer");
    }
    
    public static void RemoveAdsBtn()
    {
        Application.OpenURL("market://details?id=com.example.MadFreebording");
    }


}
