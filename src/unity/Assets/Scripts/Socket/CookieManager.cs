/*
 * Keeps a session cookie in memory and in PlayerPrefs, and derives MainToken from it. SetCookie
 * saves the cookie, extracts the token and passes it to Native.SetSidToken. GetCookie rereads
 * PlayerPrefs on every call and overwrites Cookie, so the stored value takes precedence. The
 * static members all act through the singleton instance I. IsValidCookie splits a raw cookie
 * string into key/value pairs and checks its domain and expiry.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class CookieManager : Singleton<CookieManager>
{
    const string COOKIE_STORE_KEY = "COOKIE_STORE";
    const string COOKIE_KEY_EXPIRES = "expires";
    const string COOKIE_KEY_DOMAIN = "domain";
    const string COOKIE_DOMAIN = "gameapp.example";
    public string Cookie = string.Empty;
    public string MainToken = string.Empty;

    protected override void Initialize()
    {
        // Loads the stored cookie into Cookie when the singleton initializes. If nothing is
        // stored, Cookie is empty.
        GetCookie();
    }

    public static void SetCookie(string cookie)
    {
        I.Cookie = cookie;
        PlayerPrefs.SetString( COOKIE_STORE_KEY, cookie );
        PlayerPrefs.Save();
        SetMainToken( cookie );
        Native.SetSidToken( I.MainToken );
    }

    /// <summary>
    /// The token is the value of the first name=value pair. For example, "sid=abc; path=/" becomes
    /// "sid=abc" and then "abc". If that first part has no '=', indexing [1] throws.
    /// </summary>
    public static void SetMainToken(string cookie)
    {
        string mainToken = cookie;

        mainToken = mainToken.Split( ';' )[ 0 ];
        mainToken = mainToken.Split( '=' )[ 1 ].Trim();

        I.MainToken = mainToken;
    }

    public static bool HasCookie()
    {
        return GetCookie().Length > 0;
    }

    public static string GetCookie()
    {
        I.Cookie = PlayerPrefs.GetString( COOKIE_STORE_KEY, string.Empty );
        return I.Cookie;
    }

    /// <summary>
    /// Takes the text before the first '='. If there is no '=', IndexOf returns -1 and Substring
    /// throws.
    /// </summary>
    public static string GetCookieName()
    {
        return GetCookie().Substring(0, GetCookie().IndexOf('='));
    }

    public static string GetCookieValue()
    {
        // Takes everything after the first '=', attributes included. For example, "sid=abc;
        // path=/" gives "abc; path=/". With no '=', the whole cookie is returned.
        return GetCookie().Substring(GetCookie().IndexOf('=') + 1, GetCookie().Length - GetCookie().IndexOf('=') - 1);
    }

    public static string GetMainToken()
    {
        // ã¾ã è¨­å®ãã¦ãªãå ´åã¯Cookieãåæããããèª­ã¿è¾¼ãã§ã¿ã
        if(I.MainToken == String.Empty)
        {
            string cookie = GetCookie();
            if(cookie != String.Empty)
            {
                SetMainToken(cookie);
            }
        }
        return I.MainToken;
    }

    public void OnApplicationQuit()
    {
        PlayerPrefs.SetString(COOKIE_STORE_KEY, I.Cookie);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// The domain attribute must be present and exactly equal to GetCookieDomain(). Keys are
    /// matched case-sensitively, so "Domain=" fails. The expiry is enforced only when an expires
    /// key exists and parses. A missing or unparsable expires still passes. Time is compared
    /// against local DateTime.Now.
    /// </summary>
    public bool IsValidCookie(string rawCookie)
    {
        Dictionary<string, string> cookieDictionary = new Dictionary<string, string>();
        GenerateCookieDictionary(rawCookie, cookieDictionary);
        
        //ãã¡ã¤ã³ãªã
        if (cookieDictionary.ContainsKey(COOKIE_KEY_DOMAIN) == false)
        {
            Debug.LogError("CookieManager IsValidCookie Error domain is null");
            return false;
        }
        //ãã¡ã¤ã³ä¸ä¸è´
        if (I.GetCookieDomain().Equals(cookieDictionary[COOKIE_KEY_DOMAIN]) == false)
        {
            Debug.LogError("CookieManager IsValidCookie Error domain is inValid"
                + "\trowCookieDomain=" + cookieDictionary[COOKIE_KEY_DOMAIN] + "\tcorrectCookie=" + I.GetCookieDomain());
            return false;
        }
        //æå¹æéãå­å¨ãåãè¾¼ã¾ããæå»è¨­å®ãã¦ãã
        DateTime ExpireDate;
        if (cookieDictionary.ContainsKey(COOKIE_KEY_EXPIRES) 
            && DateTime.TryParse(cookieDictionary[COOKIE_KEY_EXPIRES], out ExpireDate)
            && DateTime.Now > ExpireDate
            )
        {
            Debug.LogError("CookieManager Error expires over rowCookieExpired=" + ExpireDate.ToString() +
                       "\tcurrentDateTime=" + DateTime.Now.ToString());
            return false;
        }

        return true;
    }

    static void GenerateCookieDictionary(string rawCookie, Dictionary<string, string> dic)
    {
        // Each part is split on '='. Parts without '=' (such as "HttpOnly") are skipped, and only
        // the first two pieces are kept. A repeated key makes Dictionary.Add throw
        // ArgumentException.
        var cookieList = rawCookie.Split(';');
        foreach (var item in cookieList)
        {
            if ( String.IsNullOrEmpty(item) )
            {
                continue;
            }
            var keyValue = item.Split('=');
            if (keyValue.Length >= 2)
            {
                dic.Add(keyValue[0].Trim(), keyValue[1].Trim());
            }
        }
    }

    string GetCookieDomain()
    {
        return COOKIE_DOMAIN;
    }
}
