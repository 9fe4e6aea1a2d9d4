/*
 * Plays an obstacle's sound from an AudioSource on the same object and fades it by horizontal
 * distance to the camera. The first time the obstacle comes within three quarters of a screen
 * width right of the camera, that offset is stored. Volume then rises toward the camera and falls
 * after passing it, scaled by the game's sound and obstacle bus volumes.
 */
using UnityEngine;

public class ObstacleAudioHelper : MonoBehaviour
{
    [SerializeField]
    private AudioClip clip;

    private AudioSource source;
    private bool start;

    float first;
    float volume;

    public ObstacleAudioHelper()
    {
    }

    void Start()
    {
        start = false;
        if (transform.GetComponent<AudioSource>() != null)
        {
            source = transform.GetComponent<AudioSource>();
            if (clip)
            {
                source.clip = clip;
            }
            source.Play();
        }
    }

    void Update()
    {
        if (source != null)
        {
            if (transform.position.x <= ScreenInfo.GetMainCamera().transform.position.x + ScreenInfo.screenWidth * 0.75f)
            {
                if (!start)
                {
                    first = transform.position.x - ScreenInfo.GetMainCamera().transform.position.x;
                    start = true;
                }

                float distanceToCamera = transform.position.x - ScreenInfo.GetMainCamera().transform.position.x;

                // For example, with first = 6: at 3 units the scale is 1 - 0.5 = 0.5, at 0 it is
                // 1, and at -3 it is 1 + (-0.5) = 0.5. Past -6 it turns negative and is clamped to
                // 0.
                float scale = distanceToCamera / first;
                if (scale < 0)
                {
                    scale = 1f + scale;
                }
                else
                {
                    scale = 1f - scale;
                }

                source.volume = Mathf.Clamp(AudioController.Instance.GetSoundVolume() * AudioController.Instance.GetBusVolume(AudioBus.OBSTACLES) * scale, 0, 1f);
            }
        }

    }

    public AudioClip GetClip()
    {
        return clip;
    }

    public void Stop()
    {
        // Stop relies on Start having found an AudioSource.
        source.Stop();
    }
}
