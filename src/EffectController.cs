using UnityEngine;
using System;

/// <summary>
/// Handles the special effect that fades in when
/// the player reaches a highscore, or collects a milestone amount of coins
/// </summary>
public class EffectController : MonoBehaviour
{
    /// <summary>
    /// Time left for the effect to fade out
    /// </summary>
    private float timer;
    /// <summary>
    /// Time that the effect stays visible
    /// </summary>
    private float timerDuration;
    /// <summary>
    /// The coin value of the player when the level starts
    /// </summary>
    private int startCoins;
    /// <summary>
    /// Highscore of level
    /// </summary>
    private int highscore;
    /// <summary>
    /// GameObject with GUIText as component
    /// </summary>
    private GameObject go;
    private GUIText myGuiText;
    private String text = String.Empty;

    /// <summary>
    /// Milestones are measured from the coins held at level start: 100, 250, 500, then every
    /// further 500 (1000, 1500, ...).
    /// </summary>
    private int nextCoins = 100;
    /// <summary>
    /// If the player reached a new highscore
    /// </summary>
    private bool newHighscore;
    /// <summary>
    /// If the player reached 100 coins
    /// </summary>
    private bool firstHundred;
    /// <summary>
    /// If the player reached 250 coins
    /// </summary>
    private bool firstTwoHundred;
    
    private float origX;

    void Start()
    {
        // The banner is a separate object spawned from the Resources path "Misc/GUIText". Its
        // starting x scale becomes the size the lerp starts from.
        go = Instantiate(Resources.Load("Misc/GUIText")) as GameObject;
        myGuiText = go.GetComponent<GUIText>();
        // The banner shows for 1 second.
        timerDuration = 1;
        origX = go.transform.localScale.x;
        startCoins = GameController.Instance.GetPlayerCoins();
        highscore = GameController.Instance.GetPlayerHighscore(-1);
    }

    void Update()
    {
        // Check if we reached a new highscore
        if (highscore != 0 && GameController.Instance.ScrollController.GetMeters() > 1 && !newHighscore
            && GameController.Instance.ScrollController.GetMeters() > highscore)
        {
            text = "NEW HIGHSCORE";
            newHighscore = true;
            // start displaying the effect
            timer = timerDuration;
            // Play totally unobstructive crowd cheering
            GameController.Instance.AudioController.PlaySound(SoundClip.CrowdCheer);
        }
        // Only one milestone is handled per frame. A large coin jump that passes several
        // thresholds shows them on successive frames, each restarting the timer.
        if (GameController.Instance.GetPlayerCoins() - startCoins >= nextCoins)
        {
            if (!firstHundred)
            {
                text = "100 RECORDS COLLECTED";
                nextCoins = 250;
                firstHundred = true;
                timer = timerDuration;
            }
            else if (!firstTwoHundred)
            {
                text = "250 RECORDS COLLECTED";
                nextCoins = 500;
                firstTwoHundred = true;
                timer = timerDuration;

            }
            else
            {
                text = nextCoins.ToString() +  " RECORDS COLLECTED";
                nextCoins += 500;
                timer = timerDuration;
            }
            GameController.Instance.AudioController.PlaySound(SoundClip.CrowdCheer);

            GameController.Instance.AudioController.PlayVocal(VocalClip.Cheer);
        }
        if (timer > 0)
        {
            if (timer < 0)
            {
                timer = 0;
            }
            myGuiText.text = text;
            // Lerp size from the original size to 1
            float scale = Mathf.Lerp(origX, 1, 1 - (timer / timerDuration));
            go.transform.localScale = new Vector3(scale, scale, 1);
            // Alpha from 1 to 0
            Color col = myGuiText.color;
            col.a = timer/timerDuration;
            myGuiText.color = col;
            // Tick down timer.
            timer -= Time.deltaTime;
        }
    }
}
