/*
 * Asks the Graph API for the user's locale, maps it to a Unity SystemLanguage, and delivers the
 * result through a callback once the request returns.
 */
using UnityEngine;
using Facebook.Unity;
using System;

public class SMPGetLanguageFromFacebook {
    /// <summary>
    /// The bool tells whether the request succeeded. On an error the callback gets English and
    /// false.
    /// </summary>
    public void GetLanguage(Action<SystemLanguage, bool> callBack)
    {
        FB.API("me?fields=locale", Facebook.Unity.HttpMethod.GET, delegate (IGraphResult result) 
            {
                if (result.Error == null)
                {
                    string locale = result.ResultDictionary["locale"].ToString();
                    SystemLanguage lang = FacebookLanuage(locale);
                    callBack(lang, true);
                }else
                {
                    callBack(SystemLanguage.English, false);
                }
            });
       
    }


    /// <summary>
    /// Only the listed English, Spanish and French locale codes map to those languages. Any other
    /// code, such as de_DE, falls back to English.
    /// </summary>
    SystemLanguage FacebookLanuage(string locale)
    {
        switch (locale)
        {
            case "en_PI":
            case "en_GB":
            case "en_US":
            case "en_UD":
                return SystemLanguage.English;
            case "es_LA":
            case "es_CO":
            case "es_ES":
            case "es_MX":
                return SystemLanguage.Spanish;
            case "fr_CA":
            case "fr_FR":
                return SystemLanguage.French;
            default:
                return SystemLanguage.English;
        }
    }
}
