/*
 * Handles the level selection dialog: Confirm turns the chapter and level labels into a level of
 * the WORLDS category and starts play. Any invalid choice closes the dialog through Decline, which
 * Back also calls, and the side bars open when the panel is enabled and close when it is disabled.
 */
using UnityEngine;

public class Panel_LevelSelection : Panel {

    public void Confirm() {
        // find chapter label and transform it to chapter index
        string chapter = transform.Find("LevelSelectionWindow/Chapter").GetComponent<UILabel>().text;
        // The chapter index is the position of the label text among the WORLDS subcategory names,
        // or -1 if none matches.
        int chapterId = DB.instance.GetCategory(CATEGORY.WORLDS).subCategory.FindIndex(new System.Predicate<string>((x) => { return x == chapter; }));
        int lvlIndex = -1;
        // A non-numeric label makes TryParse set 0, which the decrement turns into -1, so the
        // range check sends it to Decline; label 3 becomes index 2.
        int.TryParse(transform.Find("LevelSelectionWindow/Level").GetComponent<UILabel>().text, out lvlIndex);
        lvlIndex--;
        if (chapterId != -1 && lvlIndex < DB.instance.GetCategory(CATEGORY.WORLDS).getItemsFromSubCategory(chapterId).Count && lvlIndex >= 0) {
            // The selected item's code minus 5001 is passed to SetLevelInfo together with the
            // chapter name.
            GameController.Instance.SetLevelInfo(chapter, DB.instance.GetCategory(CATEGORY.WORLDS).getItemsFromSubCategory(chapterId)[lvlIndex].code - 5001);
            PanelsController.Instance.MenuHUD.Button_Play();
        } else {
            Decline();
        }
    }

    public void Decline() {
        PanelsController.Instance.ClosePanel(PanelsController.Instance.LevelSelection);
    }

    public override void Back() {
        Decline();
    }

    protected override void SDLPanel_OnDisable() {
        // Close all side bars in case they are not closed already
        CloseSidebars();
    }

    protected override void SDLPanel_OnEnable() {
        OpenSideBars();
    }
}
