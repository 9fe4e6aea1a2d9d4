/*
 * Picks the scene to load when the loading scene starts, then loads it asynchronously after fading
 * out ambient audio. Two static flags persist across loads: firstLoadingTime marks the first pass
 * through Start, and firstCheck is cleared by any load except the scene-3 one. Asset cleanup runs
 * in the same Start call, right after the load coroutine has started.
 */
using UnityEngine;
using System.Collections;
using System;

public class LoadingScreen : MonoBehaviour
{
    private static bool firstCheck = true;
    private static bool firstLoadingTime = true;

    [SerializeField]
    private Transform coin;

    AsyncOperation Async;

    void Start()
    {
        // The first-load path is kept only when GameController is missing or the current scene is
        // MoreGames.
        if (firstLoadingTime && GameController.Instance != null && GameController.Instance.sceneLoaded != GameController.Scenes.MoreGames)
            firstLoadingTime = false;

        if (GameController.Instance != null && !firstLoadingTime)
        {
            firstCheck = false;
            StartCoroutine(LoadLevel(GameController.Instance.GetNextScene()));
        }
        else if (firstCheck)
        {
            // On the first check, GameController.Instance is tested for null before use.
            // Scene 4 is loaded when customization is off; scene 3 is loaded when it is on,
            // and firstCheck stays true so a later first-load pass checks again.
            if (GameController.Instance != null && !GameController.Instance.GetCharacterCustomization())
            {
                firstCheck = false;
                StartCoroutine(LoadLevel(4));
            }
            else
            {
                StartCoroutine(LoadLevel(3));
            }
        }
        else
        {
            StartCoroutine(LoadLevel(4));
        }
        AssetLoaderSDL.Instance.Unload();
        SpriteLoader.Flush();
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
        // Cleared here, so every later Start with a GameController present takes the GetNextScene
        // branch.
        firstLoadingTime = false;
    }

    /// <summary>
    /// The ATMO fade takes 0.1 s and the wait matches it, so the crowd sound is stopped once
    /// silent; without an AudioController the load starts at once.
    /// </summary>
    IEnumerator LoadLevel(int level, bool fade = false)
    {
        if (AudioController.Instance != null)
        {
            AudioController.Instance.FadeBusToVolume(AudioBus.ATMO, 0f, 0.1f, 0f);
            yield return new WaitForSeconds(0.1f);
            AudioController.Instance.StopSound(SoundClip.CrowdAtmo);
            AudioController.Instance.ResetAllBusses();
        }
        Async = Application.LoadLevelAsync(level);
        yield return Async;
    }
}
