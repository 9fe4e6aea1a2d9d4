/*
 * Runs the social-page prompt panel, which shows either the like prompt or, after ShowReward, a
 * thanks view that pays out three hearts. Closing the thanks view first flies the three hearts to
 * the HUD heart label in a coroutine; each finished flight adds one heart, and once all three have
 * arrived, Button_Close closes the panel. Opening hides the HUD and closing shows it again, and
 * closing the thanks view also writes -1 into the save data's fbTimeout.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class Panel_LikeFacebook : Panel {
    private GameObject normalPanel;
    private GameObject thanksPanel;

    /// <summary>
    /// Set by ShowReward and cleared on close; it decides which sub-view opening shows and how
    /// Button_Close behaves.
    /// </summary>
    public bool isThanksPanel;

    private List<Transform> hearts;

    /// <summary>
    /// Counted up by HeartDelivered; Button_Close closes the thanks view only once it reaches 3.
    /// </summary>
    private int heartsRewarded;
    private bool playHeartAnimation;

    protected override void SDLPanel_OnOpened() {
        if (isThanksPanel) {
            PanelsController.Instance.GamepadController.SelectElement(transform.Find("Panel_FacebookWindow/Button_Close").GetComponent<GPSelectableElement>());
        }
    }

    protected override void SDLPanel_OnOpen() {
        PanelsController.Instance.MenuHUD.DisableHud();

        if (!isThanksPanel) {
            FindPanels();
            normalPanel.SetActive(true);
            thanksPanel.SetActive(false);
        } else {
            normalPanel.SetActive(false);
            thanksPanel.SetActive(true);
            PanelsController.Instance.GamepadController.SelectElement(transform.Find("Panel_FacebookWindow/Button_Close").GetComponent<GPSelectableElement>());
        }

        // Add hearts
        if (hearts == null) {
            // Heart1 to Heart3 under the thanks view's Hearts child are collected once and reused
            // on later openings.
            hearts = new List<Transform>();
            Transform _hearts = thanksPanel.transform.Find("Hearts");
            for (int i = 1; i < 4; i++) {
                hearts.Add(_hearts.Find("Heart" + i));
            }
        }
        base.SDLPanel_OnOpen();
    }

    protected override void SDLPanel_OnClose() {
        // Stopping coroutines cancels a heart flight that is still in progress.
        StopAllCoroutines();

        PanelsController.Instance.MenuHUD.EnableHud();

        if (isThanksPanel) {
            GameController.Instance.GetSaveDataContainer().playerSaveData.fbTimeout = -1;
        }

        isThanksPanel = false;

        base.SDLPanel_OnClose();
    }

    private void FindPanels() {
        if (normalPanel == null) {
            normalPanel = transform.Find("Panel_FacebookWindow/Button_Facebook").gameObject;
        }

        if (thanksPanel == null) {
            thanksPanel = transform.Find("Panel_FacebookWindow/Button_Thanks").gameObject;
        }
    }

    public void ShowReward() {
        FindPanels();
        thanksPanel.SetActive(true);
        normalPanel.SetActive(false);

        isThanksPanel = true;
    }

    public void CloseIt() {
        PanelsController.Instance.ClosePanel(this);
    }

    public void Button_Close() {
        AudioController.Instance.PlaySound(SoundClip.ButtonClick);
        // The like prompt closes straight away and defers itself through RateMeFBController.Later.
        // The thanks view closes only after all 3 hearts have arrived, and otherwise starts the
        // flight unless one is already playing.
        if (!isThanksPanel || (heartsRewarded == 3 && isThanksPanel)) {
            GameController.Instance.RateMeFBController.Later(RateMeFBController.Style.FB);
            PanelsController.Instance.ClosePanel(this);
        } else if (!playHeartAnimation) {
            Button_Hearts();
        }
    }

    public void Button_Like() {
        Application.OpenURL("https://www.facebook.com/pages/examplestudio/100000000000000");
        // After the page opens, the prompt is removed from RateMeFBController and the panel is
        // closed.
        GameController.Instance.RateMeFBController.Remove(RateMeFBController.Style.FB);
        PanelsController.Instance.ClosePanel(PanelsController.Instance.Facebook);
    }

    public void Button_Hearts() {
        if (playHeartAnimation) {
            return;
        }
        playHeartAnimation = true;
        StartCoroutine(LetHeartsFlyCoroutine());
    }

    private IEnumerator LetHeartsFlyCoroutine() {
        // Hearts leave at 0, 0.25 and 0.6 s, and each flight lasts 0.5 s. The last heart therefore
        // arrives at 1.1 s, before Button_Close runs at 1.15 s and finds heartsRewarded at 3.
        int index = 0;
        LetHeartFly(index);
        yield return new WaitForSeconds(0.25f);
        index++;
        LetHeartFly(index);
        yield return new WaitForSeconds(0.35f);
        index++;
        LetHeartFly(index);
        yield return new WaitForSeconds(0.55f);
        Button_Close();
    }

    private void LetHeartFly(int index) {
        Vector3 endPos = PanelsController.Instance.MenuHUD.coinCounterLabel.transform.parent.Find("Label_Heart").position;

        // New tween components are added on each call; the heart flies to the Label_Heart next to
        // the HUD coin counter label and shrinks to zero between 0.2 s and 0.5 s.
        TweenPosition tsPos = hearts[index].gameObject.AddComponent<TweenPosition>();
        tsPos.from = hearts[index].position;
        tsPos.to = endPos;
        tsPos.duration = 0.5f;
        tsPos.worldSpace = true;
        tsPos.PlayForward();

        TweenScale tsScale = hearts[index].gameObject.AddComponent<TweenScale>();
        tsScale.from = hearts[index].localScale;
        tsScale.to = Vector3.zero;
        tsScale.delay = 0.2f;
        tsScale.duration = 0.3f;
        tsScale.PlayForward();

        // HeartDelivered runs when the position tween finishes.
        EventDelegate.Add(tsPos.onFinished, HeartDelivered);
    }

    public void HeartDelivered() {
        heartsRewarded++;
        GameController.Instance.IncrementHearts(1);
        PanelsController.Instance.MenuHUD.UpdateHeartLabel(true);
    }

    public override void Back() {
        // Back saves the game before taking the same path as the close button.
        GameController.Instance.WriteSaveGame();
        Button_Close();
    }
}
