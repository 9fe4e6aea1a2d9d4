/*
 * Decides when the rate-me and Facebook prompts may appear, with a delay that grows each time the
 * player postpones: none, one hour, one day, three days, then one week. Initialize loads or
 * creates the saved deadline for one style, and it must run before Show returns true. Show
 * compares the clock against that deadline and holds back while the remove-ads popup shows. Later
 * moves up one delay step, and Remove turns the prompt off. Deadlines are kept in the player save
 * data as DateTime ticks, where 0 means unset and a negative value means disabled.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class RateMeFBController : MonoBehaviour
{
    public enum Style
    {
        RateMe,
        FB
    }

    private PlayerSaveData playerSaveData;
    private DateTime ratemeTimer;
    private bool disableRM;
    private DateTime fbTimer;
    private bool disableFB;
    private bool initialized;

    /// <summary>
    /// Delay steps in seconds, indexed by the saved rateMeIndex or fbIndex.
    /// </summary>
    private List<int> defaultTimeouts = new List<int>();

	// Use this for initialization
	public void Initialize(Style style)
    {
        // The list is filled only once, so repeated Initialize calls don't append duplicate steps.
        if (defaultTimeouts.Count == 0)
        {
            defaultTimeouts.Add(0);
            defaultTimeouts.Add(3600);      //1 hour
            defaultTimeouts.Add(86400);     //1 day
            defaultTimeouts.Add(3 * 86400); //3 days
            defaultTimeouts.Add(7 * 86400); //1 week
        }

        playerSaveData = GameController.Instance.GetSaveDataContainer().playerSaveData;

        if (style == Style.RateMe)
        {
            // rateMeTimeout holds DateTime ticks. At 0 no deadline exists yet, so one is built
            // from the current step and saved. At -1 the prompt was removed.
            if (playerSaveData.rateMeTimeout == 0)
            {
                ratemeTimer = DateTime.Now.AddSeconds(defaultTimeouts[playerSaveData.rateMeIndex]);
                playerSaveData.rateMeTimeout = ratemeTimer.Ticks;
            }
            else if (playerSaveData.rateMeTimeout == -1)
            {
                disableRM = true;
            }
            else
            {
                ratemeTimer = new DateTime(playerSaveData.rateMeTimeout);
            }
        }

        if (style == Style.FB)
        {
            if (playerSaveData.fbTimeout == 0)
            {
                // The FB step index is incremented before the lookup, so a fresh save at index 0
                // waits 3600 seconds rather than 0.
                fbTimer = DateTime.Now.AddSeconds(defaultTimeouts[++playerSaveData.fbIndex]);
                playerSaveData.fbTimeout = fbTimer.Ticks;
            }
            else
            if (playerSaveData.fbTimeout < 0)
            {
                disableFB = true;
            }
            else
            {
                fbTimer = new DateTime(playerSaveData.fbTimeout);
            }
        }

        initialized = true;
    }

    public bool Show(Style style)
    {
        // Until Initialize has run, no prompt is shown.
        if (!initialized)
        {
            return false;
        }
        
        if (style == Style.RateMe)
        {
            if (disableRM)
            {
                return false;
            }

            // The prompt holds back whenever the remove-ads popup's Show returns true.
            if (GameController.Instance.RemoveAdsPopupController.Show())
            {
                return false;
            }

            
            bool show = DateTime.Now >= ratemeTimer;

            //if we try to show it sets the Later timer, so we can actually use it
            if (show)
            {
                fbTimer = DateTime.Now;
                fbTimer = fbTimer.AddMinutes(5);
            }

            return show;
        }

        if (style == Style.FB)
        {
            if (disableFB)
            {
                return false;
            }

            if (GameController.Instance.RemoveAdsPopupController.Show())
            {
                return false;
            }

            return DateTime.Now >= fbTimer;
        }

        return false;
    }

    public void Later(Style style)
    {
        if (style == Style.RateMe)
        {
            // A removed rate-me prompt is not rescheduled.
            if (playerSaveData.rateMeTimeout == -1)
            {
                return;
            }

            // Each postponement moves one step up and caps at the last step. From index 0 the next
            // deadline is one hour away, and repeated calls settle at one week.
            if (playerSaveData.rateMeIndex < defaultTimeouts.Count-1)
            {
                playerSaveData.rateMeIndex++;
            }
            ratemeTimer = DateTime.Now.AddSeconds(defaultTimeouts[playerSaveData.rateMeIndex]);
            playerSaveData.rateMeTimeout = -1;
            playerSaveData.rateMeTimeout = ratemeTimer.Ticks;
        }
        else
            if (style == Style.FB)
            {
                if (playerSaveData.fbTimeout == -1)
                {
                    return;
                }

                if (playerSaveData.fbIndex < defaultTimeouts.Count-1)
                {
                    playerSaveData.fbIndex++;
                }
                fbTimer = DateTime.Now.AddSeconds(defaultTimeouts[playerSaveData.fbIndex]);
                playerSaveData.fbTimeout = fbTimer.Ticks;
            }
    }

    /// <summary>
    /// Disables the prompt for this session and saves a negative timeout, which Initialize reads as
    /// disabled on later runs.
    /// </summary>
    public void Remove(Style style)
    {
        if (style == Style.RateMe)
        {
            disableRM = true;
            playerSaveData.rateMeTimeout = -1;
        }
        else if (style == Style.FB)
        {
            disableFB = true;
            playerSaveData.fbTimeout = -2;
        }
    }
}
