/*
 * Statistics screen that fills two side-by-side NGUI labels from the hall-of-fame save data, with
 * localized row names in one and values in the other. Every title and row appends a newline to
 * both labels, so the columns stay aligned. Each section starts with a tagged title that resets
 * the row counter used for alternating row tags, and rows flagged hideIfNull drop out when their
 * value is zero. Font sizes are recomputed from the screen aspect every frame. Scroll input from
 * InputController moves the view unless an overlay panel or BlockScrolling stops it. Back either
 * fades to the backstage or closes the panel, depending on what lies beneath it in the panel
 * stack.
 */
using UnityEngine;
using galrerel;

public class Panel_HallOfFame : Panel
{

    private UILabel HofText;
    private UILabel HofValues;

    /// <summary>
    /// Cached lazily in WriteHOFText together with both labels, so their transform lookups run only
    /// on the first open.
    /// </summary>
    private UIScrollView sv;
    /// <summary>
    /// Public; filled in by SetDefaultPosition with the scroll view's local position after a reset.
    /// </summary>
    public Vector3 defaulPostion;
    public bool blockScrolling;
    /// <summary>
    /// Counts rows written since the last WriteTitle; its parity decides which rows get the extra
    /// color tag.
    /// </summary>
    private int lineCounter;

    protected override void SDLPanel_OnOpen()
    {
        GameController.Instance.TrackView("STATISTICS");
        GameController.Instance.SetState(GameController.GameState.Menu);
        GameController.Instance.SaveGameTime();
        WriteHOFText();
        // Each open re-enables scrolling, clearing any BlockScrolling(true) left from an earlier
        // visit.
        blockScrolling = false;
    }

    private void WriteHOFText()
    {
        HallOfFameSaveData Data = GameController.Instance.GetSaveDataContainer().hallOfFameSaveData;
        if (sv == null)
        {
            sv = transform.Find("Content/Scroll View").GetComponent<UIScrollView>();
        }
        if (HofText == null)
        {
            HofText = sv.transform.Find("Text").GetComponent<UILabel>();
        }
        if (HofValues == null)
        {
            HofValues = sv.transform.Find("Numbers").GetComponent<UILabel>();
        }

        SetFontSize();
        // Both labels are emptied first because WriteLine and WriteTitle only ever append.
        HofText.text = string.Empty;
        HofValues.text = string.Empty;

        // Shows the two largest units. For example, 90061 s gives "01d 01h 01m", 3725 s gives "01h
        // 02m" and 125 s gives "02m 05s"; seconds appear only under an hour.
        System.TimeSpan t = System.TimeSpan.FromSeconds(Data.time);
        string time = string.Empty;
        if (t.Days != 0)
        {
            time = string.Format("{0:D2}d {1:D2}h {2:D2}m", t.Days, t.Hours, t.Minutes);
        }
        else if (t.Hours != 0)
        {
            time = string.Format("{0:D2}h {1:D2}m", t.Hours, t.Minutes);
        }
        else
        {
            time = string.Format("{0:D2}m {1:D2}s", t.Minutes, t.Seconds);
        }

        WriteTitle(Language.Get("T_STATISTICS_TITLE_1"));
        WriteLine(Language.Get("T_STATISTICS_1"), time, false);
        // Rows passed false always show, even at zero, while rows passed true vanish at zero.
        // Array indices don't follow display order: distance[4] is written after distance[7], and
        // collision[3..6] come before collision[0..2].
        WriteLine(Language.Get("T_STATISTICS_2"), Data.game[0].ToString(), false);
        WriteLine(Language.Get("T_STATISTICS_3"), Data.game[1].ToString(), false);
		WriteLine (Language.Get ("T_STATISTICS_70"), Data.game [2].ToString (), false);
		WriteLine (Language.Get ("T_STATISTICS_69"), Data.game [3].ToString (), false);
        // An empty row puts a blank line in both labels to keep them level, and it still advances
        // lineCounter.
        WriteLine(string.Empty, string.Empty, false);
        WriteTitle(Language.Get("T_STATISTICS_TITLE_2"));
        WriteLine(Language.Get("T_STATISTICS_4"), Mathf.Floor(Data.distance[0]).ToString(), false, "m");
        WriteLine(Language.Get("T_STATISTICS_6"), Mathf.Floor(Data.distance[1]).ToString(), true, "m");
        WriteLine(Language.Get("T_STATISTICS_7"), Mathf.Floor(Data.distance[2]).ToString(), true, "m");
        WriteLine(Language.Get("T_STATISTICS_8"), Mathf.Floor(Data.distance[3]).ToString(), true, "m");
        WriteLine(Language.Get("T_STATISTICS_11"), Mathf.Floor(Data.distance[5]).ToString(), true, "m");
        WriteLine(Language.Get("T_STATISTICS_12"), Mathf.Floor(Data.distance[6]).ToString(), true, "m");
		WriteLine(Language.Get("T_STATISTICS_62"), Mathf.Floor(Data.distance[7]).ToString(), true, "m");
        WriteLine(Language.Get("T_STATISTICS_9"), Mathf.Floor(Data.distance[4]).ToString(), true, "m");
        WriteLine(Language.Get("T_STATISTICS_10"), Mathf.Floor(Data.records[1]).ToString(), true, "m");
        WriteLine(string.Empty, string.Empty, false);
        WriteTitle(Language.Get("T_STATISTICS_TITLE_3"));
        WriteLine(Language.Get("T_STATISTICS_13"), Data.collection[0].ToString(), false);
        WriteLine(Language.Get("T_STATISTICS_14"), Data.collection[1].ToString(), true);
        WriteLine(Language.Get("T_STATISTICS_15"), Data.collection[2].ToString(), true);
        WriteLine(Language.Get("T_STATISTICS_16"), Data.collection[3].ToString(), true);
        WriteLine(Language.Get("T_STATISTICS_17"), Data.collection[4].ToString(), true);
        WriteLine(Language.Get("T_STATISTICS_18"), Data.collection[5].ToString(), false);
		WriteLine (Language.Get ("T_STATISTICS_63"), Data.collection [6].ToString (), true);
        WriteLine(string.Empty, string.Empty, false);
        WriteTitle(Language.Get("T_STATISTICS_TITLE_4"));
        WriteLine(Language.Get("T_STATISTICS_22"), Data.collision[3].ToString(), false);
        WriteLine(Language.Get("T_STATISTICS_23"), Data.collision[4].ToString(), true);
		WriteLine(Language.Get("T_STATISTICS_72"), Data.collision[5].ToString(), true);
		WriteLine(Language.Get("T_STATISTICS_73"), Data.collision[6].ToString(), true);
        WriteLine(string.Empty, string.Empty, false);
        WriteTitle(Language.Get("T_STATISTICS_TITLE_5"));
        WriteLine(Language.Get("T_STATISTICS_19"), Data.collision[0].ToString(), false);
        WriteLine(Language.Get("T_STATISTICS_20"), Data.collision[1].ToString(), false);
        WriteLine(Language.Get("T_STATISTICS_21"), Data.collision[2].ToString(), false);
        WriteLine(Language.Get("T_STATISTICS_24"), Data.death[0].ToString(), true);
        WriteLine(Language.Get("T_STATISTICS_25"), Data.death[1].ToString(), true);
        WriteLine(Language.Get("T_STATISTICS_26"), Data.death[2].ToString(), true);
        WriteLine(string.Empty, string.Empty, false);
        WriteTitle(Language.Get("T_STATISTICS_TITLE_7"));
        WriteLine(Language.Get("T_STATISTICS_30"), Data.dodged[0].ToString(), false);
        WriteLine(Language.Get("T_STATISTICS_31"), Data.dodged[1].ToString(), true);
        WriteLine(Language.Get("T_STATISTICS_32"), Data.dodged[2].ToString(), true);
        WriteLine(Language.Get("T_STATISTICS_33"), Data.dodged[3].ToString(), true);
        WriteLine(Language.Get("T_STATISTICS_34"), Data.dodged[4].ToString(), true);
        WriteLine(Language.Get("T_STATISTICS_35"), Data.dodged[5].ToString(), true);
		WriteLine(Language.Get("T_STATISTICS_71"), Data.dodged[6].ToString(), true);
		WriteLine(Language.Get("T_STATISTICS_74"), Data.dodged[7].ToString(), true);
		WriteLine(Language.Get("T_STATISTICS_75"), Data.dodged[8].ToString(), true);
        WriteLine(string.Empty, string.Empty, false);
        WriteTitle(Language.Get("T_STATISTICS_TITLE_8"));
        WriteLine(Language.Get("T_STATISTICS_66"), Data.minigame[0].ToString(), false);
        WriteLine(Language.Get("T_STATISTICS_68"), Data.minigame[1].ToString(), false);
		
        // ResetPosition snaps the view back to its start, and RestrictWithinBounds is scheduled
        // through Invoke one frame's deltaTime later instead of running at once.
        sv.ResetPosition();
		Invoke("RestrictWithinBounds", Time.deltaTime);

        // In the adjusted menu layout, the values label's left anchor is moved to an absolute
        // offset of -302.
        if (GameController.Instance.UseAdjustedMenu())
        {
            HofValues.leftAnchor.absolute = -302;
        }
    }

    protected override void SDLPanel_OnOpened()
    {
        // This only schedules SetDefaultPosition; the base handler runs right away, before it.
        Invoke("SetDefaultPosition", Time.deltaTime);
        base.SDLPanel_OnOpened();
    }
    private void WriteLine(string text, string value, bool hideIfNull, string postfix = "")
    {
        // A zero or empty value on a hideIfNull row is skipped. Debug builds still write it inside
        // its own color tag, but without advancing lineCounter.
        if (hideIfNull)
        {
            if (string.IsNullOrEmpty(value) || value == "0")
            {
                if (Debug.isDebugBuild)
                {
                    HofText.text += "[505050]" + text + "[-]\n";
                    HofValues.text += "[505050]" + value + postfix + "[-]\n";
                }
                return;
            }
        }
        // After a title the counter is 0, so row 1 is plain, row 2 gets the color tag, row 3 is
        // plain again, and so on, giving striped rows.
        lineCounter++;
        if (lineCounter % 2 == 0)
        {
            HofText.text += "[989898]" + text + "[-]\n";
            HofValues.text += "[989898]" + value + postfix + "[-]\n";
        }
        else
        {
            HofText.text += text + "\n";
            HofValues.text += value + postfix + "\n";
        }
    }
    private void WriteTitle(string text)
    {
        lineCounter = 0;
        // The title takes two lines in the text label, so the values label gets two newlines to
        // stay level with it.
        HofText.text += "[ECB41C]" + text + "[-]\n\n";
        HofValues.text += "\n\n";
    }
    private void RestrictWithinBounds()
    {
        sv.RestrictWithinBounds(true);
    }

    private void SetFontSize()
    {
        // Example: 1920x1080 gives an aspect of 1.777, rounded to 1.8. Then 1.8 squared times 16
        // is 51.84, which is ceiled to 52 and lies inside the 25..65 clamp. Asian languages add
        // 20, giving 72.
        double hght = System.Math.Round(((float)Screen.width / (float)Screen.height), 1);
        int fontSize = Mathf.Clamp(Mathf.CeilToInt(Mathf.Pow((float)hght, 2f) * 16), 25, 65);
        // The size is reassigned from the clamped base on each call, so calling this every frame
        // from Update doesn't pile up the +20 and +10 additions.
        HofValues.fontSize = fontSize;
        HofText.fontSize = fontSize;
        if (Utilities.isAsianLanguage())
        {
            HofText.fontSize += 20;
            HofValues.fontSize += 20;
        }

        if (!GameController.Instance.GetAdsAway())
        {
            // With ads not removed, 1.777 raised to 2.5 is about 4.21, which rounds to 4, so both
            // labels grow by 14.
            int adjust = (Mathf.RoundToInt(Mathf.Pow((float)Screen.width / (float)Screen.height, 2.5f)));
            HofText.fontSize += 10 + adjust;
            HofValues.fontSize += 10 + adjust;
        }
    }

    public override void Back()
    {
        Button_Back();
    }

    private void Update()
    {
        HandleScroll();
        // Recomputed each frame, so the font size follows any change in screen dimensions.
        SetFontSize();
    }

    public void Button_Back()
    {
        //  Check if HoF is opened from the front panel
        if (PanelsController.Instance.PanelStack[PanelsController.Instance.PanelStack.Count - 2] == PanelsController.Instance.Backstage)
        {
            PanelsController.Instance.FadeToBackstage(this, Color.black, Panel_Backstage.TransitionTarget.Halloffame);
        }
        else
        {
            PanelsController.Instance.FadeClosePanel(this, Color.black);
        }
    }

    public void Button_Options()
    {
        PanelsController.Instance.OpenPanel(PanelsController.Instance.OptionsInMenu);
    }

    public void Button_InApp()
    {
        PanelsController.Instance.FadeToPanel(this, PanelsController.Instance.InApp, Color.black, true);
    }

    private void HandleScroll()
    {
        // Scroll input is ignored while the options or in-app panel is showing, or while
        // BlockScrolling(true) is in effect.
        if (PanelsController.Instance.OptionsInMenu && PanelsController.Instance.OptionsInMenu.gameObject.activeInHierarchy)
        {
            return;
        }

        if (PanelsController.Instance.InApp && PanelsController.Instance.InApp.gameObject.activeInHierarchy)
        {
            return;
        }

        if (blockScrolling)
        {
            return;
        }

        if (InputController.Scrolling() != 0)
        {
			// Looks the scroll view up again instead of using the cached sv field.
			UIScrollView scrollView = transform.Find("Content/Scroll View").GetComponent<UIScrollView>();
            if (InputController.ScrollingUp())
            {
                // The else branch passes the negated Scrolling() to Mathf.Pow, which returns NaN
                // for a negative base with a fractional exponent. The 2.5 power damps small input:
                // 0.5 becomes 25 × 0.177, about 4.4 units.
                scrollView.MoveRelative(new Vector3(0, -25f * Mathf.Pow(InputController.Scrolling(), 2.5f), 0));
            }
            else
            {
                scrollView.MoveRelative(new Vector3(0, 25f * Mathf.Pow(-InputController.Scrolling(), 2.5f), 0));
            }
            // After every move, the view is pulled back inside its content bounds.
            scrollView.RestrictWithinBounds(false);
        }
    }

    public void SetDefaultPosition()
    {
        // The position is reset and refreshed before localPosition is read, so the stored value is
        // the view's resting position after a reset.
        sv.ResetPosition();
        sv.UpdatePosition();
        defaulPostion = sv.transform.localPosition;
    }

    public void BlockScrolling(bool block)
    {
        blockScrolling = block;
    }

    public bool ScrollingIsBlocked()
    {
        return blockScrolling;
    }
}
