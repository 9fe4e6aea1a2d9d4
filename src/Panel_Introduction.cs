/*
 * OpenWithText fills the label from a localized key, remembers which text it showed and opens the
 * panel; choosing the key also marks the matching tutorial as seen in the save data. Closing with
 * OK plays a click and closes the panel. It then chains the second backstage text after the first,
 * or gives focus back to an open daily panel.
 */
using UnityEngine;

public class Panel_Introduction : Panel {

    public enum IntroductionTexts{
        WorldMapIntroduction,
        Backstage1Introduction,
        Backstage2Introduction,
        EndlessIntroduction,
        MiniGameIntroduction
    }

    [SerializeField]
    private UILabel label;

    private IntroductionTexts Itext;

    public void OpenWithText(IntroductionTexts text)
    {
        label.text = galrerel.Language.Get(GetIntroText(text));
        Itext = text;
        PanelsController.Instance.OpenPanel(this);
    }

    /// <summary>
    /// Returns a localization key. Every case except the mini-game one also records its tutorial as
    /// seen, and any other value gets the placeholder text.
    /// </summary>
    private string GetIntroText(IntroductionTexts text)
    {
        string introtext = "<Tutorial Text>";
        switch(text)
        {
            case IntroductionTexts.Backstage1Introduction:
                GameController.Instance.GetSaveDataContainer().playerSaveData.SeenBS1Tutorial = true;
                return "T_INTRODUCTION_BACKSTAGE_1";
            case IntroductionTexts.Backstage2Introduction:
                GameController.Instance.GetSaveDataContainer().playerSaveData.SeenBS2Tutorial = true;
                return "T_INTRODUCTION_BACKSTAGE_2";
            case IntroductionTexts.WorldMapIntroduction:
                GameController.Instance.GetSaveDataContainer().playerSaveData.SeenWMTutorial = true;
                return "T_INTRODUCTION_WORLDMAP";
            case IntroductionTexts.EndlessIntroduction:
                GameController.Instance.GetSaveDataContainer().playerSaveData.SeenEndlessTutorial = true;
                return "T_INTRODUCTION_ENDLESS";
            case IntroductionTexts.MiniGameIntroduction:
                return "T_MINIGAME";
            default:
                return introtext; 
        }
    }

    public override void Back()
    {
        // In the mini-game scene, the back action goes to the MiniGameController instead, which
        // must sit on an object named MiniGame.
        if(GameController.Instance.sceneLoaded != GameController.Scenes.MiniGame)
            Button_Okay();
        else
            GameObject.Find("MiniGame").GetComponent<MiniGameController>().Button_InfoOK();
    }

    public void Button_Okay()
    {
        AudioController.Instance.PlaySound(SoundClip.ButtonClick);
        PanelsController.Instance.ClosePanel(this);
        // Backstage 1 is always followed by opening the introduction panel again with the
        // Backstage 2 text.
        if (Itext == IntroductionTexts.Backstage1Introduction)
        {
            PanelsController.Instance.IntroductionPanel.OpenWithText(IntroductionTexts.Backstage2Introduction);
        }
        else if (PanelsController.Instance.Daily != null && PanelsController.Instance.Daily.gameObject.activeInHierarchy)
        {
            PanelsController.Instance.Daily.GPSelectDefaultElement();
        }
    }
}
