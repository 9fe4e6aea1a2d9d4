/*
 * Shows mission-complete banners one at a time through a singleton that survives scene loads. Show
 * plays a sound, queues the mission and tries to start a banner. PlayNoti starts one only in state
 * 1 and moves to state 2. Each TweenDone call then advances the state: from 2 it arms a two-second
 * timer and moves to 3, after which Update plays the tween in reverse. From 3 it returns to 1 and
 * shows the next queued mission.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MissionNotification : MonoBehaviour
{
    public static MissionNotification instance = null;

    private UITweener tween;
    private UITweener checkMarkTween;
    
    private float timer;
    
    private int state;
    
    private Queue<Mission> queue;
    
    private UILabel description;
    private UILabel number;
    
    private UISprite icon;
    private UISprite progress;
    
    void Singleton()
    {
        // Any later copy destroys itself, so the first instance stays.
        StopAllCoroutines();

        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(this.gameObject);
        }
        else
        {
            Destroy(this.gameObject);
        }
    }

    void Awake()
    {
        Singleton();
    }

    void Start()
    {
        // Show can call Start before Unity does; a non-null queue marks that setup is done and
        // keeps Unity's own call from resetting it.
        if (queue != null)
        {
            return;
        }

        tween = GetComponent<TweenOffset>();
        checkMarkTween = transform.Find("Completed").GetComponent<TweenScale>();

        queue = new Queue<Mission>();

        description = transform.Find("Description").GetComponent<UILabel>();
        number = transform.Find("IconBG/Number").GetComponent<UILabel>();

        progress = transform.Find("IconBG/Progress").GetComponent<UISprite>();
        icon = transform.Find("IconBG/Icon").GetComponent<UISprite>();

        // A timer of -1 means no hide is pending.
        timer = -1;
        state = 1;
    }

    public void Show(Mission mission)
    {
        AudioController.Instance.PlaySound(SoundClip.MissionAccomplished);

        if (queue == null)
        {
            Start();
        }

        queue.Enqueue(mission);

        PlayNoti();
    }

    void PlayNoti()
    {
        if (queue.Count > 0 && state == 1)
        {
            state = 2;
            tween.PlayForward();

            checkMarkTween.ResetToBeginning();
            checkMarkTween.PlayForward();

            // The mission is read with Peek and removed after the labels are filled.
            Mission mission = queue.Peek();
            description.text = mission.GetName();
            number.text = mission.GetIconDescription();
            icon.spriteName = mission.GetIconName();
            progress.fillAmount = 100;

            queue.Dequeue();
        }
    }

    void Update()
    {
        // When the timer runs out, the banner slides back. Its finishing TweenDone then frees the
        // slot for the next mission.
        if (timer != -1 && Time.time > timer)
        {
            tween.PlayReverse();
            timer = -1;
        }

        // The banner's slide target moves lower while the tutorial panel is shown. The change
        // applies to the next forward play.
        if (GameController.Instance.IsTutorialRun() && PanelsController.Instance.Tutorial.gameObject.activeInHierarchy)
        {
            ((TweenOffset)tween).to.y = -0.25f;
        }
        else
        {
            ((TweenOffset)tween).to.y = -0.14f;
        }
    }

    public void TweenDone()
    {
        if (state == 2)
        {
            timer = Time.time + 2f;
            state = 3;
        }
        else if (state == 3)
        {
            state = 1;
            PlayNoti();
        }
    }
}
