/*
 * An on-screen log console: while logging is on, Unity's log callback feeds Log, which appends
 * each message as an NGUI color-tagged line to a shared StringBuilder shown in a label. Window,
 * scroll and logging state are static, so Init re-applies them to the widgets of whichever
 * instance runs it.
 */
using System.Text;
using UnityEngine;

// Log to on-screen console: use Debug.Log(), Debug.LogWarning(), Debug.LogError(), or Debug.LogException()

public class DebugWindow : MonoBehaviour
{
    private const int MAX_CAPACITY = 5000;
    private const int REMOVAL_LIMIT = 500;

    [SerializeField]
    GameObject logWin;
    [SerializeField]
    UILabel logLabel;
	[SerializeField]
	BoxCollider scrollCollider;
	[SerializeField]
	UISprite BG;
	[SerializeField]
	UISprite toggleSprite;

    private static bool opened   = false;
    private static bool doLog    = false;
    private static bool scrollable = false;
    private static string LogS;
    private static StringBuilder sb;

    private float doubleClickTimer = 0;

    public void Init()
    {
        logWin.gameObject.SetActive(opened);
		scrollCollider.enabled = scrollable;
		BG.alpha = scrollable ? 0.5f : 0.1f;
        logLabel.text = LogS;
		toggleSprite.color = doLog ? Color.white : Color.gray;
		// Clearing first means no handler stays registered when logging is off.
		Application.RegisterLogCallback(null);
        if (doLog) Application.RegisterLogCallback(Log);
        sb = new StringBuilder(LogS,MAX_CAPACITY);
    }

    void Update()
	{
		// Counting stops just past 0.5 s, which is the only threshold ToggleWindow checks.
		if (doubleClickTimer <= 0.5f)
			doubleClickTimer += RealTime.deltaTime;

	}

    public void Log(string text, string stackTrace = "", LogType type = LogType.Log)
    {
        // Each line reads [color][seconds to three decimals] text[-], where [-] closes the NGUI
        // color tag.
        sb.AppendLine("[" + GetLogTypeColor(type) + "][" + string.Format("{0:f3}", RealTime.time) +"] " + text + "[-]");

        
        // Trims 500 characters from the front once the text passes 4500; for example, 4520
        // characters drop to 4020.
        if (sb.Length > (MAX_CAPACITY-REMOVAL_LIMIT)) sb.Remove(0, REMOVAL_LIMIT);
        logLabel.text = sb.ToString();

    }

    private string GetLogTypeColor(LogType type)
    {
        if (type == LogType.Warning) return "FCFFAB";

        if (type == LogType.Error || type == LogType.Assert) return "FFBDBD";

        // LogType.Log and LogType.Exception both fall through to this default.
        return "FFFFFF";
    }


    public void ToggleWindow()
    {
        // Double click toggles or single click if already open
        if (opened || doubleClickTimer <= 0.5f)
        {
            opened = !opened;
            logWin.gameObject.SetActive(opened);
        }
        else
        {
            // The first click on a closed window only restarts the timer; a second click within
            // 0.5 s passes the check above and opens it.
            doubleClickTimer = 0.0f;
        }
    }

    public void ToggleScrollable()
    {
        scrollable = !scrollable;
        scrollCollider.enabled = scrollable;
        BG.alpha = scrollable ? 0.5f : 0.1f;
    }


    public void ToggleLogging()
    {
        doLog = !doLog;
        toggleSprite.color = doLog ? Color.white : Color.gray;
        Application.RegisterLogCallback(null);
        if (doLog) Application.RegisterLogCallback(Log);

        // Called directly, so the message is shown even right after the callback was unregistered.
        Log("[FFFF00]*** Logging " + (doLog ? "activated" : "deactivated") + "***[-]");

    }
}
