/*
 * Issues HTTP requests as coroutines on this singleton component and builds the URLs they use.
 * Each single request is wrapped in an HTTPRequest and kept in RequestList, and a per-frame poller
 * drops it once its status is DONE. A batch of asset bundle downloads goes into MultiRequestList
 * instead. That poller reports averaged progress, collects each finished WWW for the caller, and
 * ends everything on a fatal error. Host names are copied from the constants in Start, so the URL
 * builders depend on Start having run.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// HTTPé¢é£ã®å¦çãéä¸ããã¡ã½ãã
/// </summary>
public class HTTP : Singleton<HTTP>
{
	public static readonly string HOST = "a.gameapp.example";
	public static readonly string SSL_HOST = "s-gameapp.example";
	public static readonly string ASSET_HOST = "i.gameapp.example";

    /// <summary>
    /// Called with no arguments when any batched request reaches ERROR_FATAL; it may be null.
    /// </summary>
    public WWWFatalHandler wwwFatalHandler;
    /// <summary>
    /// Seconds; it is copied into each new HTTPRequest when the request is created, so a change
    /// affects only later requests.
    /// </summary>
    public float TimeOut = 20.0f;
    public int TryCount = 5;
    public string HostName = string.Empty;
    public string SSLHostName = string.Empty;
    /// <summary>
    /// CreateURL inserts this between the host and the API name; it starts empty.
    /// </summary>
    public string Prefix = string.Empty;
	public string AssetHostName = string.Empty;
	public string AssetPrefix = "/assets";

    public List<HTTPRequest> RequestList = new List<HTTPRequest>();

    /// <summary>
    /// Shared by every batch started through RequestAssetBundles, so a batch's poller watches
    /// whatever the list holds and overlapping batches are tracked together.
    /// </summary>
    public List<HTTPRequest> MultiRequestList = new List<HTTPRequest>();

    /// <summary>
    /// Unity runs this before the first frame update; until then the host fields are empty and
    /// built URLs have no host.
    /// </summary>
    public void Start()
    {
        HostName = HTTP.HOST;
        SSLHostName = HTTP.SSL_HOST;
        AssetHostName = HTTP.ASSET_HOST;
        HTTP.SetTimeOut(TimeOut);
    }

    /// <summary>
    /// requesté¨åã®è¨­å®
    /// </summary>
    /// <param name="timeout"></param>
    public static void SetTimeOut(float timeout)
    {
        HTTP.GetInstance().TimeOut = timeout;
    }

    /// <summary>
    /// Uses the TryCount field and passes wwwResponce as the raw callback; each call starts its own
    /// CheckNodeStatus coroutine alongside the request.
    /// </summary>
    void m_Request(string URL, bool withEncrypt, Hashtable postData, WWWProgressChanged wwwProgressChanged, WWWResponce wwwResponce, WWWFailed wwwFailed)
    {
        HTTPRequest httpRequest = new HTTPRequest();
        httpRequest.SetTimeOut(HTTP.GetInstance().TimeOut);
        StartCoroutine(httpRequest.Request<object>(URL, TryCount, withEncrypt, postData, wwwProgressChanged, wwwResponce, null, wwwFailed));
        RequestList.Add(httpRequest);

        StartCoroutine(CheckNodeStatus());
    }

    public static void Request(string URL, bool withEncrypt, Hashtable postData, WWWProgressChanged wwwProgressChanged, WWWResponce wwwResponce, WWWFailed wwwFailed)
    {
        HTTP.GetInstance().m_Request(URL, withEncrypt, postData, wwwProgressChanged, wwwResponce, wwwFailed);
    }

    void m_RequestJson<T>(string apiName, bool isSecure, bool withEncrypt, Hashtable postData, WWWProgressChanged wwwProgressChanged, WWWJSONResponce<T> wwwJSONResponce, WWWFailed wwwFailed) where T : new()
    {
        HTTPRequest httpRequest = new HTTPRequest();
        string URL = CreateURL( isSecure, apiName );
        httpRequest.SetTimeOut(HTTP.GetInstance().TimeOut);
        // Secure calls pass a try count of 0 and plain ones pass 5, whatever the TryCount field
        // holds.
        int tryCount = 0;
        if (!isSecure)
        {
            tryCount = 5;
        }
        StartCoroutine(httpRequest.Request<T>(URL, tryCount, withEncrypt, postData, wwwProgressChanged, null, wwwJSONResponce, wwwFailed));
        RequestList.Add(httpRequest);

        StartCoroutine(CheckNodeStatus());
    }

    public static void RequestJson<T>(string URL, bool isSecure, bool withEncrypt, Hashtable postData, WWWProgressChanged wwwProgressChanged, WWWJSONResponce<T> wwwJSONResponce, WWWFailed wwwFailed) where T : new()
    {
        HTTP.GetInstance().m_RequestJson<T>(URL, isSecure, withEncrypt, postData, wwwProgressChanged, wwwJSONResponce, wwwFailed);
    }

    // AssetBundle ãã¯ã­ã¼ãå©ç¨ãã HTTPãªã¯ã¨ã¹ããè¤æ°çºè¡ãã
    // è¤æ°ãã¼ã¯ãå¨ã¦ã®ãªã¯ã¨ã¹ãå®äºãæç¥ããããªãã¯ãªã¯ã¨ã¹ã (è¤æ°HTTPãªã¯ã¨ã¹) ãçºè¡ãã,
    // ãªã¯ã¨ã¹ãå¤±æ(ã¨ã©ã¼)ãç¼çããå ´åã¯ãæå¹ãªããã¹ãªã¯ã¨ã¹ããä¸­æ­ãããããã§ã¯WWWãªãã¸ã§ã¯ãã®ãªã¹ããè¿ãã
    void m_RequestAssetBundles(List<string> URLList, WWWRequestIndexChanged wwwRequestIndexChanged, WWWMultiRequestProgress wwwMultiRequestProgress, WWWAllRequestCompleted wwwAllRequestCompleted)
    {
        foreach (string URL in URLList)
        {
            HTTPRequest httpRequest = new HTTPRequest();

            // Every bundle uses a try count of 10, no encryption or post data, and a failure
            // callback that does nothing, so failures reach the caller only through the
            // ERROR_FATAL status the poller checks.
            HTTP.GetInstance().StartCoroutine(httpRequest.Request<object>(URL, 10, false, null, null, null, null, 
                (string error) => {
                }
            ));
            MultiRequestList.Add(httpRequest);
        }

        HTTP.GetInstance().StartCoroutine(CheckMultiRequestStatus(wwwRequestIndexChanged, wwwMultiRequestProgress, wwwAllRequestCompleted));
    }

    public static void RequestAssetBundles(List<string> URLList, WWWRequestIndexChanged wwwRequestIndexChanged, WWWMultiRequestProgress wwwMultiRequestProgress, WWWAllRequestCompleted wwwAllRequestCompleted)
    {
        HTTP.GetInstance().m_RequestAssetBundles(URLList, wwwRequestIndexChanged, wwwMultiRequestProgress, wwwAllRequestCompleted);
    }

    IEnumerator CheckNodeStatus()
    {
        // Ends once the list is empty; each frame it removes every DONE request, and requests in
        // any other state stay listed.
        while (RequestList.Count > 0)
        {
            RequestList.RemoveAll(r => r.Status == RequestStatus.DONE);
            yield return new WaitForEndOfFrame();
        }
    }

    IEnumerator CheckMultiRequestStatus(WWWRequestIndexChanged wwwRequestIndexChanged, WWWMultiRequestProgress wwwMultiRequestProgress, WWWAllRequestCompleted wwwAllRequestCompleted)
    {
        int successCount = 0;
        float totalProgress = 0;
        List<WWW> wwwList = new List<WWW>();
        
        while (MultiRequestList.Count > 0)
        {
            // StopAllCoroutines halts every coroutine on this component, including single requests
            // and their pollers, not only this batch; this coroutine itself ends at the yield
            // break.
            if (MultiRequestList.Count(p => p.Status == RequestStatus.ERROR_FATAL) > 0)
            {
                StopAllCoroutines();
                MultiRequestList.Clear();
                if (wwwFatalHandler != null)
                {
                    wwwFatalHandler();
                }
                yield break;
            }

            if (wwwMultiRequestProgress != null)
            {
                // Averages progress over the requests still listed, and finished ones are removed
                // so they stop counting: two remaining at 0.4 and 0.8 report 0.6.
                totalProgress = MultiRequestList.Sum(s => s.www.progress);
                wwwMultiRequestProgress(totalProgress / MultiRequestList.Count);
            }

            HTTPRequest successRequest;
            // At most one DONE request is collected per frame, so wwwList follows completion
            // order, not URLList order.
            successRequest = MultiRequestList.Find(r => r.Status == RequestStatus.DONE);

            // ãªã¯ã¨ã¹ãæå
            if (successRequest != null)
            {
                successCount++;
                wwwList.Add(successRequest.www);
                MultiRequestList.Remove(successRequest);
                // This callback and wwwAllRequestCompleted are invoked without null checks, so
                // callers must supply both.
                wwwRequestIndexChanged(successCount);
            }

            yield return new WaitForEndOfFrame();
        }

        if (wwwMultiRequestProgress != null)
        {
            wwwMultiRequestProgress(totalProgress);
        }

        // With an empty URLList the loop is skipped, and the caller gets an empty list at once.
        wwwAllRequestCompleted(wwwList);
    }

    //URLçæ
    public static string CreateURL( bool isSecure, string apiName )
    {
        // Only names starting with file: or http: pass through unchanged; anything else, including
        // an https: URL, gets a scheme, host and Prefix prepended.
        if( apiName.StartsWith("file:"))
        {
            return apiName;
        }
        if( apiName.StartsWith("http:"))
        {
            return apiName;
        }

        if (isSecure)
        {
            return "https://" + HTTP.GetInstance().SSLHostName + HTTP.GetInstance().Prefix + apiName;
        }
        return "http://" + HTTP.GetInstance().HostName + HTTP.GetInstance().Prefix + apiName;
    }

	public static string CreateAssetBundleURL(string assetName){
		string postFix = ".android";
		string assetType = string.Empty;
		// The name prefix picks the folder: w_ gives weapon, h_ head and b_ body, and any other
		// name leaves an empty path segment. For w_sword the result is
		// /assets/weapon/w_sword.android.unity3d on the asset host.
		if (assetName.StartsWith ("w_")) {
			assetType = "weapon";
		} else if (assetName.StartsWith ("h_")) {
			assetType = "head";
		} else if (assetName.StartsWith ("b_")) {
			assetType = "body";
		}
		return  "http://" + GetInstance().AssetHostName + GetInstance().AssetPrefix + "/" + assetType + "/" + assetName + postFix + ".unity3d";
	}

	public static string CreateAssetImageURL(string assetName){
		string assetType = string.Empty;
		if (assetName.StartsWith ("w_")) {
			assetType = "weapon";
		} else if (assetName.StartsWith ("h_")) {
			assetType = "head";
		} else if (assetName.StartsWith ("b_")) {
			assetType = "body";
		}
		// Uses the same folder mapping as CreateAssetBundleURL, but under /images with a .png
		// suffix and without AssetPrefix.
		return  "http://" + GetInstance().AssetHostName + "/images/" + assetType + "/" + assetName + ".png";
	}

	public static string URLToAssetBundleName(string assetURL){
		string postFix = ".android";
		// Reverses CreateAssetBundleURL: the last path segment w_sword.android.unity3d yields
		// w_sword. Replace removes the suffix wherever it appears in that segment, and the Uri
		// constructor throws on a relative or malformed URL.
		var uri =new System.Uri(assetURL);
		Debug.Log (uri.Segments[uri.Segments.Length - 1].Replace(postFix + ".unity3d", string.Empty));
		return uri.Segments[uri.Segments.Length - 1].Replace(postFix + ".unity3d", string.Empty);
	}

    public static string GetHost()
    {
        return HTTP.GetInstance().HostName;
    }
    public static string GetSSLHost()
    {
        // Unlike GetHost and GetImageHost, this includes the scheme.
        return "https://" + HTTP.GetInstance().SSLHostName;
    }
	public static string GetImageHost()
	{
		return HTTP.GetInstance().AssetHostName;
	}

    public static Hashtable MakePostParams( params object[] args )
    {
        // Takes alternating keys and values, so ("id", 1, "name", "a") gives id→1 and name→"a". An
        // odd count logs an error and returns null, and a repeated key makes Hashtable.Add throw.
        Hashtable result = new Hashtable( args.Length / 2 );
        if( args.Length % 2 != 0 )
        {
            Debug.LogError( "Error: Hash requires an even number of arguments!" );
            return null;
        }
        for( int i = 0; i < args.Length-1; i+=2 )
        {
            result.Add( args[ i ], args[ i + 1 ] );
        }
        return result;
    }
}
