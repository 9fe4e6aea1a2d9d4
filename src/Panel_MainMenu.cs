/*
 * Shows the main menu with the stored highscore and keeps the menu HUD panel opening and closing
 * together with it. Opening resets the time scale, shows the new-highscore indicator once per new
 * highscore and sets the game state to Menu; the social buttons open external pages, and Back
 * opens the quit panel.
 */
using UnityEngine;

public class Panel_MainMenu : Panel {

    UILabel highscoreLabel;

    [UnityEngine.SerializeField]
    private GameObject NewHighscoreIndicator;

    [UnityEngine.SerializeField]
    private UITweener NewHighscoreIndicatorTween;

    void Awake() {
        // The highscore label is cached on Awake so SDLPanel_OnOpen can fill it.
        highscoreLabel = transform.Find("Panel_MainMenuBook/Highscore/Value").GetComponent<UILabel>();
    }

    void Start() {

    }

    // OPEN
    protected override void SDLPanel_OnOpen() {
        GameController.Instance.TrackView("MAIN_MENU");
        // Time.timeScale is reset to 1 so scaled-time tweens and waits run at normal speed in the
        // menu.
        Time.timeScale = 1.0f;
        gameObject.SetActive(true);
        highscoreLabel.text = GameController.Instance.GetPlayerHighscore(-1).ToString();
        // The indicator shows only on the first opening after a new highscore, because the flag is
        // cleared here; the indicator object itself may be unassigned.
        if (GameController.Instance.newHighScore) {
            if (NewHighscoreIndicator != null) {
                NewHighscoreIndicator.SetActive(true);
            }
            GameController.Instance.newHighScore = false;
        } else {
            if (NewHighscoreIndicator != null) {
                NewHighscoreIndicator.SetActive(false);
            }
        }

    // The menu HUD is opened here with the extra false argument and again in SDLPanel_OnOpened
    // without it.
    PanelsController.Instance.OpenPanel(PanelsController.Instance.MenuHUD, false);
    PanelsController.Instance.MenuHUD.gameObject.SetActive(true);
    GameController.Instance.SetState(GameController.GameState.Menu);
}

    protected override void SDLPanel_OnClose() {
        // Close also related masterpanel
        PanelsController.Instance.ClosePanel(PanelsController.Instance.MenuHUD);
        // Closing deactivates both the HUD and this panel's object.
        PanelsController.Instance.MenuHUD.gameObject.SetActive(false);
        gameObject.SetActive(false);
    }

    protected override void SDLPanel_OnOpened() {
        PanelsController.Instance.OpenPanel(PanelsController.Instance.MenuHUD);
        PanelsController.Instance.MenuHUD.gameObject.SetActive(true);
    }

    protected override void SDLPanel_OnClosed() {
        PanelsController.Instance.ClosePanel(PanelsController.Instance.MenuHUD);
        PanelsController.Instance.MenuHUD.gameObject.SetActive(false);
    }

    // Pressed back button
    public override void Back() {
        PanelsController.Instance.OpenPanel(PanelsController.Instance.QuitPanel);
    }

    public void Button_Advertisement() {
        GameController.Instance.AudioController.PlaySound(SoundClip.ButtonClick);
    }

    public void Button_Social_FB() {
        GameController.Instance.AudioController.PlaySound(SoundClip.ButtonClick);
        Application.OpenURL("https://www.facebook.com/pages/examplestudio/100000000000000");
    }

    public void Button_Social_GooglePlus() {
        GameController.Instance.AudioController.PlaySound(SoundClip.ButtonClick);
        Application.OpenURL("https://plus.google.com/100000000000000000000/posts");
    }

    public void Button_Social_Twitter() {
        GameController.Instance.AudioController.PlaySound(SoundClip.ButtonClick);
        Application.OpenURL("https://twitter.com/example_studio");
    }

    public void Button_Backstage() {
        GameController.Instance.AudioController.PlaySound(SoundClip.ButtonClick);
        // Fades to the backstage in black, passing Mainmenu as the transition target.
        PanelsController.Instance.FadeToBackstage(PanelsController.Instance.MainMenu, Color.black, Panel_Backstage.TransitionTarget.Mainmenu);
    }
}
