/*
 * Singleton fill bar that Increment fills. When it reaches 100 it switches into a timed drain
 * whose length comes from the player's DoubleCoin gadget. While draining, Increment and Decrement
 * are ignored, and Update counts the bar back down, then hides the glow, icon and lightning and
 * stops the coin-bar sound. SetFillProgress maps progress onto both sprites' fill amounts.
 */
using UnityEngine;
using DarkTonic.MasterAudio;

public class CoinBar : MonoBehaviour
{

	public static CoinBar Instance = null;

	[SerializeField]
	GameObject Glow;
	[SerializeField]
	GameObject Icon;
	[SerializeField]
	GameObject Lightning;

	float progress;
	UISprite sprite;
	UISprite lightning;
	StateSwitcher stateSwitcher;

	bool draining;
	float drainTime;
	float counter;

	float multiplier = 0.5f;

	void Awake()
	{
		StopAllCoroutines();
		stateSwitcher = GameController.Instance.Player.GetComponent<StateSwitcher>();
		// The first instance survives scene loads, and any later copy destroys itself.
		if (Instance == null)
		{
			Instance = this;
			DontDestroyOnLoad(gameObject);
		}
		else
			Destroy(gameObject);
	}
	void Start ()
	{
		progress = 0;
		sprite = GetComponent<UISprite>();
		lightning = transform.Find("Lightning").GetComponent<UISprite>();
		SetFillProgress();
	}

	void Update()
	{
		if (draining && counter > 0)
		{
			counter -= Time.deltaTime;
			if (counter <= 0)
			{
				counter = 0;
				draining = false;
				Glow.SetActive(false);
				Icon.SetActive(false);
				Lightning.SetActive(false);
				AudioController.Instance.StopSound(SoundClip.Coinbar);
			}
			// Progress follows the time left, e.g. drainTime 10 and counter 5 give 50.
			progress = counter / drainTime * 100;
			SetFillProgress();
		}
	}

	public void Increment(float amount = 1)
	{
		if (draining)
			return;
		// With multiplier 0.5, Increment(1) adds 0.5, so 200 default calls fill the bar; the clamp
		// makes an exact 100 reachable, which triggers Action.
		progress = Mathf.Clamp(progress + amount * multiplier, 0, 100);
		SetFillProgress();
		if (progress == 100)
		{
			Action();
		}
	}

	public void Decrement(float amount = 5)
	{
		if (draining)
			return;

		// The amount is ignored, and any decrement empties the bar.
		progress = 0;
		SetFillProgress();
	}

	public void Reset()
	{
		progress = 0;
		draining = false;
		Glow.SetActive(false);
		Icon.SetActive(false);
		Lightning.SetActive(false);
		AudioController.Instance.StopSound(SoundClip.Coinbar);
		SetFillProgress();
	}

	public void Action()
	{
		drainTime = stateSwitcher.GetGadget(StateSwitcher.PowerUps.DoubleCoin);
		draining = true;
		counter = drainTime;
		Glow.SetActive(true);
		Icon.SetActive(true);
		Lightning.SetActive(true);
		progress = 0;
		SetFillProgress();
	}
	
	void SetFillProgress()
	{
		if (sprite != null)
		{
			sprite.fillAmount = progress / 100f;
			// The group volume tracks the fill only from 0.4 upward.
			if (sprite.fillAmount >= 0.4f)
			{
				MasterAudio.SetGroupVolume("sfx_coinbar", sprite.fillAmount);
			}
		}

		if (lightning != null)
		{
			// Scaled by 1.225, the lightning fill reaches 1 at about 81.6 progress.
			lightning.fillAmount = (progress / 100f) * 1.225f;
		}
	}
}
