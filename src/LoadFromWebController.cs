/*
 * Fetches ad configuration XML once a connection is detected and pushes it into the interstitial
 * and offerwall managers. Init registers a single instance and starts CheckQuery. While
 * StartLoadInformationFromWeb has queued requests, CheckQuery pings a host, timing out against the
 * frame timer that Update advances. Once connected, each queued call starts DownloadContentFile.
 * That method deserializes the response or falls back to built-in defaults, and either way ends in
 * SetInterstitialValues and SetOfferwallValues. The queue, the instance and the last download are
 * static and shared.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using System.IO;

public class LoadFromWebController : MonoBehaviour {

    /// <summary>
    /// Last finished request, kept after its content has been parsed.
    /// </summary>
    private static WWW ContentWWWObject;
    public const string ContentXmlUrl = "http://downloads.example/game/android/downloadableContent_2.xml";

    /// <summary>
    /// Parsed result of the last download, or null when it failed.
    /// </summary>
    private static DownloadableAppInformation ContentInformationObject;
    /// <summary>
    /// Set by the first Init; later Init calls return without starting a second query loop.
    /// </summary>
    private static LoadFromWebController instance = null;
    public enum CallType { DownloadableContent=0}

    /// <summary>
    /// Seconds CheckQuery waits for a ping before treating the connection as absent.
    /// </summary>
    private float connectionCheck_maxTime = 2.0f;
    /// <summary>
    /// Seconds between checks while the queue is empty or the ping timed out.
    /// </summary>
    private float connectionCheck_resetTime = 3.0f;
    private bool connectionCheck_thereIsConnection = false;
    /// <summary>
    /// Advanced by Update only while requests are queued; CheckQuery zeroes it at the start of each
    /// ping.
    /// </summary>
    private float connectionCheck_timeTaken = 0.0f;


    private static List<CallType> queryCallUntilInternetAvailable; // CallTypes i put in here will be queried until there is an internet connection

    /// <summary>
    /// Must run before StartLoadInformationFromWeb, which adds to the list created here.
    /// </summary>
    public void Init()
    {
        if (instance == null)
        {
            instance = this;
            queryCallUntilInternetAvailable = new List<CallType>();
            StartCoroutine("CheckQuery");
        }
        else
            return;
    }

    /// <summary>
    /// Clears the shared instance so a later Init can register again; that Init also replaces the
    /// queue, dropping pending requests.
    /// </summary>
    void Destroy()
    {
        instance = null;
    }

    public static void StartLoadInformationFromWeb(CallType callType)
    {
        // Entries are not de-duplicated: queuing DownloadableContent twice starts two downloads
        // once a connection is found.
        queryCallUntilInternetAvailable.Add(callType);

    }
    void Update()
    {
        if (instance != null)
        {
            if (queryCallUntilInternetAvailable.Count > 0)
                connectionCheck_timeTaken += Time.deltaTime;
        }
    }

    private IEnumerator DownloadContentFile(string url)
    {
        if (Debug.isDebugBuild)
            Debug.Log(Time.time + ": Start downloading content...");

        WWW ContentXmlWWW = new WWW(url);
        // Yields until the request finishes, whether it succeeded or failed.
        yield return ContentXmlWWW;
        ContentWWWObject = ContentXmlWWW;

        ContentInformationObject = GetContentFromContentXml(ContentWWWObject);

        // Null means a network error or XML that failed to deserialize; both fall back to the
        // defaults below.
        if (ContentInformationObject != null)
        {
            SetInterstitialValues(ContentInformationObject.interstitialInformation);
            SetOfferwallValues(ContentInformationObject.offerwallInformation);
            if (Debug.isDebugBuild)
                Debug.Log(Time.time + ": Finished downloading.");
        }
        else
        {
            if (Debug.isDebugBuild)
                Debug.LogWarning("Download failed. Setting default values: \nInterstitialInformation(3;2;2;6;) \nOfferwallInformation(1;1;)");
            // Defaults: show after level 3, interstitial weights 2, 2 and 6, and offerwall weights
            // 1 and 1, matching the warning text above.
            InterstitialInformation defaultInterstitialInf = new InterstitialInformation();
            defaultInterstitialInf.show_after_level_value = 3;
            defaultInterstitialInf.AdColonyInterstitial_weight = 6;
            defaultInterstitialInf.AdmobInterstitial_weight = 2;
            defaultInterstitialInf.ChartboostInterstitial_weight = 2;
            SetInterstitialValues(defaultInterstitialInf);

            OfferwallInformation defaultOfferwallInf = new OfferwallInformation();
            defaultOfferwallInf.SponsorpayOfferwall_weigth = 1;
            defaultOfferwallInf.SuperSonicOfferwall_weight = 1;
            SetOfferwallValues(defaultOfferwallInf);
        }

    }

    private DownloadableAppInformation GetContentFromContentXml(WWW ContentXmlWWW)
    {
        // An empty error string means the request succeeded.
        if (string.IsNullOrEmpty(ContentXmlWWW.error))
        {
            try
            {
                XmlSerializer XmlSmallTemplateObject = new XmlSerializer(typeof(DownloadableAppInformation));

                using (MemoryStream memStream = new MemoryStream(ContentXmlWWW.bytes))
                {
                    XmlReaderSettings readerSettings = new XmlReaderSettings();
                    // A document with a DTD makes the reader throw, and the catch below turns that
                    // into null; with no resolver set, no external resources are fetched.
                    readerSettings.ProhibitDtd = true;
                    readerSettings.XmlResolver = null;
                    using (XmlReader reader = XmlReader.Create(memStream, readerSettings))
                    {
                        return XmlSmallTemplateObject.Deserialize(reader) as DownloadableAppInformation;
                    }
                }

            }
            catch
            {
                // Any deserialization exception ends as null, giving callers one failure signal.
                return null;
            }

        }
        else
        {
            if (Debug.isDebugBuild)
                Debug.Log("GetContentFromContentXml Error: " + ContentXmlWWW.error);
            return null;
        }
    }

    private void SetInterstitialValues(InterstitialInformation inf)
    {
        // Weights are passed as strings under the DefaultInterstitial group; all three are set
        // before the delegate is added and Init is called.
        galrerel.InterstitialManager.Instance.SetBackendData("DefaultInterstitial", "ChartBoostInterstitial.weight", inf.ChartboostInterstitial_weight.ToString());
        galrerel.InterstitialManager.Instance.SetBackendData("DefaultInterstitial", "AdmobInterstitial.weight", inf.AdmobInterstitial_weight.ToString());
        galrerel.InterstitialManager.Instance.SetBackendData("DefaultInterstitial", "AdColonyInterstitial.weight", inf.AdColonyInterstitial_weight.ToString());

        if (Debug.isDebugBuild)
            Debug.Log("Intetstitials: \nChartBoost: " + inf.ChartboostInterstitial_weight.ToString() +
                " \nAdmob: " + inf.AdmobInterstitial_weight.ToString() + " \nAdColony: " + inf.AdColonyInterstitial_weight.ToString());
        galrerel.InterstitialManager.Instance.AddDelegate(GameController.Instance.PluginManager);
        galrerel.InterstitialManager.Instance.Init();
    }

    private void SetOfferwallValues(OfferwallInformation inf)
    {
        // Same order as the interstitial setup: weights first, then the delegate, then Init.
        galrerel.VirtualCurrencyManager.Instance.SetBackendData("DefaultVirtualCurrency", "SponsorpayOfferwall.weight", inf.SponsorpayOfferwall_weigth.ToString());
        galrerel.VirtualCurrencyManager.Instance.SetBackendData("DefaultVirtualCurrency", "SuperSonicOfferwall.weight", inf.SuperSonicOfferwall_weight.ToString());

        if (Debug.isDebugBuild)
            Debug.Log("Offerwalls: \nSponsorpay: " + inf.SponsorpayOfferwall_weigth.ToString() + " \nSuperSonic: " + inf.SuperSonicOfferwall_weight.ToString());
        galrerel.VirtualCurrencyManager.Instance.AddDelegate(GameController.Instance.PluginManager);
        galrerel.VirtualCurrencyManager.Instance.Init();
    }
	
    private IEnumerator CheckQuery()
    {
        while(true)
        {
            if (queryCallUntilInternetAvailable.Count > 0)
            {
                // check internet connection
                Ping testPing = new Ping("173.194.116.194");
                // Reset here so the ping gets a 2 s budget measured by Update's frame time.
                connectionCheck_timeTaken = 0;

                // Only completion is awaited; a ping that completes within connectionCheck_maxTime
                // counts as a connection, and its round-trip time is not read.
                while (!testPing.isDone)
                {
                    if (connectionCheck_timeTaken > connectionCheck_maxTime)
                    {
                        connectionCheck_thereIsConnection = false;
                        break;
                    } 
                    yield return null;
                }
                // Also reached after the timeout break, where timeTaken exceeds the limit, so the
                // flag stays false in that case.
                if(connectionCheck_timeTaken <= connectionCheck_maxTime)
                {
                    connectionCheck_thereIsConnection = true;
                }
                if (connectionCheck_thereIsConnection)
                {
                    // Every queued call is dispatched in one pass, then the queue is cleared so
                    // the next loop turn idles.
                    for(int i = 0; i < queryCallUntilInternetAvailable.Count; i ++)
                    {
                        switch(queryCallUntilInternetAvailable[i])
                        {
							case CallType.DownloadableContent:
                                    StartCoroutine("DownloadContentFile", ContentXmlUrl);
                                break;
                        }
                    }
                    queryCallUntilInternetAvailable.Clear();
                }
                else
                {
                    // No connection: the queue is kept and the ping retried after 3 s.
                    yield return new WaitForSeconds(connectionCheck_resetTime);
                }
            }
            else
            {
                yield return new WaitForSeconds(connectionCheck_resetTime);
            }
        }
    }
}
