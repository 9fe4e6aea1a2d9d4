/*
 * Decides when a remove-ads reminder is due, keeping the due time in player save data as DateTime
 * ticks. It also closes the remove-ads popup when ads are disabled while on the world map.
 * Initialize must run first: Show returns false until it has, and Later pushes the next reminder
 * further along a fixed ladder of timeouts.
 */
using UnityEngine;

using System;
using System.Collections.Generic;

public class RemoveAdsPopupController : MonoBehaviour {
    PlayerSaveData playerSaveData;
    DateTime removeAdsPopupTimer;
    bool initialized;
    List<int> defaultTimeouts = new List<int>();

    void Awake() {
        // Removing the handler before adding it keeps this instance subscribed only once.
        GameController.OnAdsDisable -= OnAdsDisable;
        GameController.OnAdsDisable += OnAdsDisable;
    }

    void OnAdsDisable() {            
        CloseDelayed();
    }

    void CloseDelayed() {
        if (GameController.Instance.sceneLoaded != GameController.Scenes.WorldMap)
            return;
        if (!PanelsController.Instance.RemoveAdsPopups)
            return;

        PanelsController.Instance.MenuHUD.GetComponent<UIPanel>().Refresh();
        PanelsController.Instance.MenuHUD.GetComponent<UIPanel>().RebuildAllDrawCalls();
        PanelsController.Instance.MenuHUD.GetComponent<UIPanel>().SetDirty();
        
		PanelsController.Instance.ClosePanel(PanelsController.Instance.RemoveAdsPopups);
    }

    public void Initialize() {
        playerSaveData = GameController.Instance.GetSaveDataContainer().playerSaveData;

        if (playerSaveData.adsAway)
            return;

        // The timeouts, in seconds, are 0, 1.5 hours, 1 day, 3 days and 7 days.
        if (defaultTimeouts.Count == 0) {
            defaultTimeouts.Add(0);
            defaultTimeouts.Add(5400);

            defaultTimeouts.Add(86400);
            defaultTimeouts.Add(259200);
            defaultTimeouts.Add(604800);
        }

        // A stored timeout of 0 means no due time is saved yet, so one is computed from the index.
        // For example, index 1 gives now plus 5400 s.
        if (playerSaveData.removeAdsPopupTimeout == 0) {
            removeAdsPopupTimer = DateTime.Now.AddSeconds(defaultTimeouts[playerSaveData.removeAdsPopupIndex]);
            playerSaveData.removeAdsPopupTimeout = removeAdsPopupTimer.Ticks;
        }
        else {
            removeAdsPopupTimer = new DateTime(playerSaveData.removeAdsPopupTimeout);
        }

        initialized = true;
    }

    public bool Show() {
        if (!initialized)
            return false;

        if (GameController.Instance.GetAdsAway())
            return false;

        if (PanelsController.Instance.IntroductionPanel && PanelsController.Instance.IntroductionPanel.gameObject.activeInHierarchy)
            return false;
        if (PanelsController.Instance.InApp && PanelsController.Instance.InApp.gameObject.activeInHierarchy)
            return false;

        // The reminder is due once the current time reaches the timer.
        bool remindTimer = DateTime.Now >= removeAdsPopupTimer;

        return remindTimer;
    }

    public void RequestRemoveAds() {
        PanelsController.Instance.InApp.RequestRemoveAdsPurchase();
    }

    public void Add5Min() {
        // Only the in-memory timer changes; the saved ticks keep the previous due time.
        removeAdsPopupTimer = DateTime.Now;
        removeAdsPopupTimer = removeAdsPopupTimer.AddMinutes(5);
    }

    public void Later() {
        if (GameController.Instance.GetAdsAway())
            return;

        // The index stops at the last entry, so repeated Later calls settle on a 7-day gap.
        if (playerSaveData.removeAdsPopupIndex < defaultTimeouts.Count - 1)
            playerSaveData.removeAdsPopupIndex++;

        removeAdsPopupTimer = DateTime.Now.AddSeconds(defaultTimeouts[playerSaveData.removeAdsPopupIndex]);
        playerSaveData.removeAdsPopupTimeout = removeAdsPopupTimer.Ticks;
    }
}
