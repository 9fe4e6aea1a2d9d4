/*
 * Shows a prompt offering a video ad with a five second countdown bar, and closes it when the
 * countdown ends, a fade begins, back is pressed or the ad is accepted. Opening first closes the
 * InApp panel or, failing that, the in-menu options panel if either is active. On closing, gamepad
 * focus on the default button is handed back to the highest open panel below this one.
 */
using UnityEngine;

public class Panel_VideoAd : Panel {
    UIProgressBar progressBar;
    float timer;
    float time;
    bool closing;

	protected override void SDLPanel_OnOpen(){

        if (PanelsController.Instance.InApp &&PanelsController.Instance.InApp.gameObject.activeInHierarchy) {
            PanelsController.Instance.ClosePanel(PanelsController.Instance.InApp);
        } else if (PanelsController.Instance.OptionsInMenu && PanelsController.Instance.OptionsInMenu.gameObject.activeInHierarchy) {
            PanelsController.Instance.ClosePanel(PanelsController.Instance.OptionsInMenu);
        }

        progressBar = transform.Find("Request/TimerForeground").GetComponent<UIProgressBar>();
        progressBar.value = 0;

        transform.Find("Request/Description").GetComponent<UILabel>().text = galrerel.Language.Get("T_VIDEO_AD");

        closing = false;
        // time stays 5 as the divisor, so the bar runs from 1 down to 0 over five seconds.
        time = 5;
        timer = time;
	}

    public override void Back() {
        Close();
    }

    void Update() {
        timer -= Time.deltaTime;
        progressBar.value = timer / time;

        if (timer <= 0 || PanelsController.Instance.IsFading()) {
            Close();
        }
    }

    /// <summary>
    /// base.Close runs on each call, but the closing flag limits the rest to the first one.
    /// </summary>
    public override void Close() {
        base.Close();
        if (!closing) {
            timer = 0;
            closing = true;
            if (PanelsController.Instance.GamepadController.activeElement == DefaultSelectedButton) {
                GPLeaveVideoAd();
            }
			
			PanelsController.Instance.RemoveFromStack(this);
        }
    }
    
    public void OnButtonPressed() {
        if (!closing) {
            GameController.Instance.ShowVideoInterstitial();
            Close();
        }
    }
    
    public void GPLeaveVideoAd()
    {
        if (PanelsController.Instance.PanelStack.Count < 1)
        {
            return;
        }
        // When this panel is on top, the search walks down from the panel beneath it and selects
        // the last child of the first one not in the Closing state; otherwise the top panel is
        // used.
        if (PanelsController.Instance.getTopPanel() == this && PanelsController.Instance.PanelStack.Count > 1)
        {
            for (int k = PanelsController.Instance.PanelStack.Count - 2; k >= 0; k--)
            {
                if (PanelsController.Instance.PanelStack[k].currentState != States.Closing)
                {
					PanelsController.Instance.PanelStack[k].SelectLastChildElement();
                    break;
                }
            }
        }
        else
        {
            PanelsController.Instance.getTopPanel().SelectLastChildElement();
        }
    }

    public void GPEnterVideoAd(){
       
        // A closing prompt does not take gamepad focus.
        if (!closing){
            GPSelectDefaultElement();
        }

    }

    public bool IsClosing() {
        return closing;
    }
}
