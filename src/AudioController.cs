/*
 * Wraps Master Audio as a singleton: SoundClip, VocalClip and MusicPlaylist values are resolved
 * through AudioHelper before each MasterAudio call, and the player's effects and music volumes are
 * kept here. Init must run before SetSoundVolume or SetMusicVolume, because it fetches the save
 * data those setters write back into (index 0 for effects, index 1 for music). Delayed pauses,
 * resumes and bus fades are done with coroutines that wait and then make the plain call. A pitch
 * counter, reset in Update after a pause, lets repeated piano notes climb in semitones.
 */
using System.Collections;
using UnityEngine;
using DarkTonic.MasterAudio;

public class AudioController : MonoBehaviour
{
    /// <summary>
    /// Set by the first instance to wake; that instance's root object is then kept across scene
    /// loads.
    /// </summary>
    public static AudioController Instance = null;

    private GameObject masterAudio;

    /// <summary>
    /// Effects volume, read from save slot 0 and also applied as Master Audio's master level.
    /// </summary>
    float soundVolume;
    float musicVolume;
    float fadeTime;
    float fade;

    public bool guitarScrape;
    float musicDamping;

    /// <summary>
    /// Semitone count used by PlayPianoSound; Update sets it back to 1 once pitchCooldown runs out.
    /// </summary>
    private float pitch = 1f;
    private float pitchCooldown = 0.3f;

    private PlayerSaveData sData;

    private void Awake ()
    {
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(transform.root.gameObject);
        }
        else if (GameController.Instance != this)
            Destroy(transform.root.gameObject);
    }

    public void Init()
    {
        // Caches the save data so the volume setters can store changes; SetSoundVolume and
        // SetMusicVolume fail if called before this assignment.
        sData = GameController.Instance.GetSaveDataContainer().playerSaveData;
        //load music and sfx volume from player's settings
        musicVolume = sData.sound[1];
        soundVolume = sData.sound[0];

        MasterAudio.MasterVolumeLevel = soundVolume;//set master volume

        AudioHelper.Init();
    }

    void Start()
    {
        // Reads the saved music volume directly rather than musicVolume, so this line does not
        // depend on Init having set that field.
        SetPlaylistVolume(GameController.Instance.GetSaveDataContainer().playerSaveData.sound[1]);

        if (GameController.Instance.sceneLoaded == GameController.Scenes.MiniGame)
        {
            AudioController.Instance.PlayMusic(MusicPlaylist.MiniGame);
        }
    }

    private void Update()
    {
        // pitchCooldown is set to 1 after each piano note, so a second without a note restarts the
        // scale at 1.
        pitchCooldown -= Time.deltaTime;
        if (pitchCooldown <= 0f)
            pitch = 1f;
    }

    // Sounds
    public PlaySoundResult PlaySound(SoundClip clip, float? pitch = null, float soundDelay = 0.0f, float volume = -1)
    {
        // A volume of -1 means the stored effects volume is used; any other value is passed
        // through unchanged.
        return MasterAudio.PlaySound(AudioHelper.GetSound(clip), volume == -1 ? GetSoundVolume() : volume, pitch, soundDelay);
    }

    public void PlayPianoSound(SoundClip clip)
    {
        // 1.05946 is the twelfth root of two, so pitch n raises the note n semitones: the first
        // note plays at about 1.059, the next at about 1.122. The counter advances only when
        // MasterAudio returns a non-null result.
        if (MasterAudio.PlaySound(AudioHelper.GetSound(clip), GetSoundVolume(), Mathf.Pow(1.05946f, pitch)) != null)
        {
            pitch++;
            pitchCooldown = 1f;
        }
    }

    public void PlayVocal(VocalClip clip, int key = -1, float percent = 1)
    {
        MasterAudio.PlaySound(AudioHelper.GetVocal(clip, GameController.Instance.GetPlayerGender(), key), percent * GetSoundVolume());
    }

    public IEnumerator PlaySoundDelayed(SoundClip clip, float time, float volume = -1)
    {
        yield return new WaitForSeconds(time);

        float v = volume;

        PlaySound(clip, null, 0.0f, v);
    }

    public void PauseSound(SoundClip clip)
    {
        StartCoroutine(Pause(clip, 0.05f)); //0.05 delay is needed for getting proper intro loop position (when sound is paused, its time returns, to be able to resume from same place)
    }

    public IEnumerator Pause(SoundClip clip, float wait)
    {
        yield return new WaitForSeconds(wait);
        MasterAudio.PauseSoundGroup(AudioHelper.GetSound(clip));
    }

    public void ResumeSound(SoundClip clip)
    {
        MasterAudio.UnpauseSoundGroup(AudioHelper.GetSound(clip));
    }

    public IEnumerator ResumeSoundDelayed(SoundClip clip, float time, float volume = -1)
    {
        yield return new WaitForSeconds(time);
        ResumeSound(clip);
    }

    public void StopSound(SoundClip clip)
    {
        MasterAudio.StopAllOfSound(AudioHelper.GetSound(clip));
    }

    public void SetSoundClipVolume(SoundClip clip, float volume)
    {
        MasterAudio.SetGroupVolume(AudioHelper.GetSound(clip), volume);
    }

    public void FadeSound(SoundClip clip, float percent, float time = 0.5f)
    {
        // The target is a fraction of the effects volume, not of the group's current level:
        // soundVolume 0.8 and percent 0.5 fade to 0.4 over the default half second.
        MasterAudio.FadeSoundGroupToVolume(AudioHelper.GetSound(clip).ToString(), GetSoundVolume() * percent, time);
    }

    //Music
    public void PlayMusic(MusicPlaylist playlist)
    {
        MasterAudio.ChangePlaylistByName(AudioHelper.GetPlaylist(playlist), true);
    }
    
    public void PlayNextClip()
    {
        MasterAudio.OnlyPlaylistController.PlayNextSong();
    }

    public void StopMusic()
    {
        MasterAudio.StopPlaylist();
    }

    public void PauseMusic()
    {
        MasterAudio.PausePlaylist();
    }

    public void ResumeMusic()
    {
        // Reapplies the stored music volume to the playlists before resuming them.
        SetPlaylistVolume(musicVolume);
        MasterAudio.ResumePlaylist();
    }

    /// <summary>
    /// Toggle music and SFX off 
    /// </summary>
    public void Mute()
    {
        // Music is paused rather than stopped, so Unmute can resume the same track; the crowd
        // ambience is stopped here and started again by Unmute.
        PauseMusic();

        if (GameController.Instance.sceneLoaded == GameController.Scenes.Game ||
            GameController.Instance.sceneLoaded == GameController.Scenes.Game && MiniGameController.Instance.gameState == MiniGameController.GameState.GameOver)
        {
            StopSound(SoundClip.CrowdAtmo);
        }

        // The backstage video player is touched only in the menu scene, and only when both the
        // backstage panel and its player exist.
        if (GameController.Instance.sceneLoaded == GameController.Scenes.Menu &&
            PanelsController.Instance.Backstage != null &&
            PanelsController.Instance.Backstage.bstagePlayer != null)
        {
            //mute the backstage video player
            PanelsController.Instance.Backstage.bstagePlayer.muted = true;
        }
    }

    public void Unmute()
    {
        ResumeMusic();

        if (GameController.Instance.sceneLoaded == GameController.Scenes.Game ||
            GameController.Instance.sceneLoaded == GameController.Scenes.Game && MiniGameController.Instance.gameState == MiniGameController.GameState.GameOver)
        {
            PlaySound(SoundClip.CrowdAtmo);
        }

        if (GameController.Instance.sceneLoaded == GameController.Scenes.Menu &&
            PanelsController.Instance.Backstage != null &&
            PanelsController.Instance.Backstage.bstagePlayer != null)
        {
            //unmute the backstage video player
            PanelsController.Instance.Backstage.bstagePlayer.muted = false;
        }
    }

    public void FadeMusic(float percent, float time = 0.5f)
    {
        // As with FadeSound, the target is relative to the stored music volume, not the playlist's
        // current level.
        MasterAudio.FadePlaylistToVolume(GetMusicVolume() * percent, time);
    }

    //Misc
    public bool GetMusicPlaying()
    {
        // A paused or stopped playlist both count as not playing.
        return MasterAudio.OnlyPlaylistController.PlaylistState == PlaylistController.PlaylistStates.Playing;
    }

    public void SetBusVolume (AudioBus bus, float volume)
    {
        MasterAudio.GrabBusByName(bus.ToString()).volume = volume;
    }

    public float GetBusVolume(AudioBus bus)
    {
        return MasterAudio.GrabBusByName(bus.ToString()).volume;
    }

    public void FadeBusToVolume(AudioBus bus, float volume, float time = 0.5f, float delay = 0f)
    {
        // A positive delay hands the whole call to a coroutine, which calls back with delay 0 and
        // so reaches MasterAudio directly.
        if (delay > 0.001f)
        {
            StartCoroutine(DelayFadeBusToVolume(bus, volume, time, delay));
            return;
        }

        MasterAudio.FadeBusToVolume(bus.ToString(), volume, time);
    }

    public IEnumerator DelayFadeBusToVolume(AudioBus bus, float volume, float time = 0.5f, float delay = 0f)
    {
        yield return new WaitForSeconds(delay);

        FadeBusToVolume(bus, volume, time);
    }

    public void ResetAllBusses()
    {
        //reset all busses
        foreach (var name in MasterAudio.Instance.BusNames)
        {
            // Skips the entries named [Type In] and [None] in the bus name list and sets every
            // other bus back to volume 1.
            if (name != "[Type In]" && name != "[None]")
                MasterAudio.GrabBusByName(name).volume = 1;
        }
    }

    public float GetSoundVolume()
    {
        return soundVolume;
    }

    public void SetPlaylistVolume(float volume)
    {

        // Besides the master playlist volume, only PlaylistController components under this object
        // are updated; musicVolume and the save data are left unchanged, unlike SetMusicVolume.
        MasterAudio.Instance.masterPlaylistVolume = volume;

        PlaylistController[] controllers = GetComponentsInChildren<PlaylistController>();
        foreach (PlaylistController p in controllers)
            p.playlistVolume = volume;
    }

    public void UpdatePlaylistVolume()
    {
        for (int i = 0; i < PlaylistController.Instances.Count; i++)
            PlaylistController.Instances[i].UpdateMasterVolume();
    }

    public void SetSoundVolume(float volume)
    {
        soundVolume = volume;
        MasterAudio.MasterVolumeLevel = volume;

        sData.sound[0] = volume;
    }

    public float GetMusicVolume()
    {
        return musicVolume;
    }

    public void SetMusicVolume(float volume)
    {
        musicVolume = volume;

        // The new level goes to three Master Audio settings so the master value and the single
        // playlist controller agree, and is then stored in save slot 1.
        MasterAudio.PlaylistMasterVolume = volume;

        MasterAudio.Instance.masterPlaylistVolume = volume;

        MasterAudio.OnlyPlaylistController.PlaylistVolume = volume;

        sData.sound[1] = volume;
    }
}
