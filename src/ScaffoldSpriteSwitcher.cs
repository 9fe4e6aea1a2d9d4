/*
 * At Start, replaces this sprite with the variant for the game's scaffold type, loaded by name
 * from the Obstacles set.
 */
using UnityEngine;
using System.Text;

public class ScaffoldSpriteSwitcher : MonoBehaviour {

    public bool checkForVariations;

    private SpriteRenderer sRenderer;
    private StringBuilder sb;
    private int scaffoldVersion;
    private string version;
    private bool containsScaffold;

    public enum Sprites
    {
        Metal,
        Tube,
	    Wood = 3
    }

    private void Start()
    {
        Init();
        Switch();
    }

    private void Init()
    {
        sRenderer = transform.GetComponent<SpriteRenderer>();
        sb = new StringBuilder(sRenderer.sprite.name);
        // Drops the last four characters of the sprite name, so the name must have at least four.
        sb.Remove(sb.Length - 4, 4);
        scaffoldVersion = GameController.Instance.GetScaffoldType();
        
        version = scaffoldVersion.ToString();
        // Pads to two digits: type 7 gives "07", while type 12 stays "12".
        if(scaffoldVersion < 10){
            version = "0" + scaffoldVersion.ToString();
        }

        containsScaffold = sb.ToString().Contains("Scaffold");
    }

    private void Switch()
    {

		// Type 4 keeps the current sprite, with no variation roll.
		if(scaffoldVersion == 4)
        {
		    return;	
		}
		
        // Scaffold names get the version swapped in and, when checkForVariations is set, a roughly
        // even chance of the 02 suffix; all other names are treated as warning signs.
        if(containsScaffold){
            sb.Replace("Scaffold04", ("Scaffold" +  version));
            if(checkForVariations && Random.value > 0.5f){
                sb.Append("02");
            }    
        }
        else{
            sb.Replace("spr_WarningSignHorz04", ("spr_WarningSignHorz" + version));
            sb.Replace("spr_WarningSignVert04", ("spr_WarningSignVert" + version));
        }
        

        sRenderer.sprite = SpriteLoader.GetSprite("Obstacles", sb.ToString());
    }
}
