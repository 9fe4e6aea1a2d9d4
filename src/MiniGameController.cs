using System.Collections.Generic;
using DarkTonic.MasterAudio;
using UnityEngine;

/// <summary>
/// The rhythm mini game on the scene object "MiniGame". The first tap starts the pattern's lead
/// track; each note of the pattern sends an orb along the string to the hand, where a tap in time
/// absorbs it and a missed orb explodes. The share of notes hit fills the gauge: a quarter wins the
/// magnet, half the double coins, 75 % one shield layer and 90 % two, all carried into the next run.
/// </summary>
public class MiniGameController : MonoBehaviour
{
	public enum GameState
	{
		Game,
		GameOver
	}

	public static MiniGameController Instance;

	public GameState gameState = GameState.Game;
	public MiniGamePatternManager patternManager;
	public bool magnetCollected;
	public bool doubleCoinCollected;
	public bool blockInput;

	[SerializeField] private GameObject orbPrefab;
	// Orbs start here and run left along its parent, the string.
	[SerializeField] private Transform orbSpawn;
	[SerializeField] private MiniGameHand hand;
	[SerializeField] private MiniGameString guitarString;
	[SerializeField] private MiniGameGauge gauge;
	[SerializeField] private MiniGameNeon neon;

	// MiniGameOrb moves 10 units a second and is absorbed at the hand, local x -3.25.
	private const float orbSpeed = 10f;
	private const float hitX = -3.25f;
	private const float hitWindow = 0.75f;

	private List<float> spawnTimes;
	private List<MiniGameOrb> orbs = new List<MiniGameOrb>();
	private int nextNote;
	private int hits;
	private float songTime;
	private bool started;
	private bool paused;

	private void Awake()
	{
		Instance = this;
	}

	private void Start()
	{
		spawnTimes = patternManager.GetSpawnTimes();
		AudioController.Instance.PlayMusic(MusicPlaylist.MiniGame);
		PanelsController.Instance.OpenPanel(PanelsController.Instance.MiniGameUI);
	}

	private void Update()
	{
		if (gameState != GameState.Game || paused)
			return;
		bool tap = !blockInput && InputController.JumpButtonDown() && !PanelsController.Instance.IntroductionPanel.gameObject.activeInHierarchy;
		if (!started)
		{
			if (tap)
				StartGame();
			return;
		}
		songTime += Time.deltaTime;
		while (nextNote < spawnTimes.Count && spawnTimes[nextNote] <= songTime)
		{
			SpawnOrb(songTime - spawnTimes[nextNote++]);
		}
		while (orbs.Count > 0 && orbs[0].transform.localPosition.x < hitX - hitWindow)
		{
			orbs[0].ExplodeOrb();
			orbs.RemoveAt(0);
			AudioController.Instance.PlaySound(SoundClip.MissNote);
		}
		if (tap)
			Strum();
		if (nextNote == spawnTimes.Count && orbs.Count == 0)
			EndGame();
	}

	private void StartGame()
	{
		started = true;
		PanelsController.Instance.MiniGameUI.DisableInfo();
		PanelsController.Instance.MiniGameUI.RefreshHUDButton(true);
		AudioController.Instance.PauseMusic();
		// The track is late by an orb's run to the hand, so each note sounds as its orb arrives.
		AudioController.Instance.PlaySound(patternManager.GetLeadGuitar(), null, (orbSpawn.localPosition.x - hitX) / orbSpeed);
		HOFController.instance.SendInfo(new HOFInfo.HOFMiniGameInfo(HOFInfo.HOFMiniGameInfo.Target.Plays));
	}

	private void SpawnOrb(float late)
	{
		GameObject orb = (GameObject)Instantiate(orbPrefab);
		orb.transform.parent = orbSpawn.parent;
		orb.transform.localPosition = orbSpawn.localPosition - new Vector3(late * orbSpeed, 0f, 0f);
		MiniGameOrb miniGameOrb = orb.GetComponent<MiniGameOrb>();
		miniGameOrb.StartMoving();
		orbs.Add(miniGameOrb);
	}

	/// <summary>
	/// A tap absorbs the first orb if it is within the window at the hand; a tap with none breaks
	/// the string.
	/// </summary>
	private void Strum()
	{
		hand.Stroke();
		if (orbs.Count == 0 || Mathf.Abs(orbs[0].transform.localPosition.x - hitX) > hitWindow)
		{
			AudioController.Instance.PlaySound(SoundClip.StringBreak);
			HOFController.instance.SendInfo(new HOFInfo.HOFMiniGameInfo(HOFInfo.HOFMiniGameInfo.Target.StringBreak));
			return;
		}
		orbs[0].AbsorbOrb();
		orbs.RemoveAt(0);
		hits++;
		guitarString.StartBend();
		neon.StartPulse();
		gauge.SetPercentage(GetPercentage());
		if (!magnetCollected && GetPercentage() >= 25f)
		{
			magnetCollected = true;
			PanelsController.Instance.MiniGameUI.Collected(StateSwitcher.PowerUps.Magnet);
		}
		if (!doubleCoinCollected && GetPercentage() >= 50f)
		{
			doubleCoinCollected = true;
			PanelsController.Instance.MiniGameUI.Collected(StateSwitcher.PowerUps.DoubleCoin);
		}
	}

	private void EndGame()
	{
		gameState = GameState.GameOver;
		blockInput = true;
		int layers = GetPercentage() >= 90f ? 2 : GetPercentage() >= 75f ? 1 : 0;
		GameController.Instance.SetMiniGamePowerUps(layers, magnetCollected, doubleCoinCollected);
		GameController.Instance.miniGameCompleted = true;
		PanelsController.Instance.MiniGameUI.ShowResult(layers);
		GameController.Instance.WriteSaveGame(false);
	}

	public float GetPercentage()
	{
		return hits * 100f / spawnTimes.Count;
	}

	public bool GetGameStarted()
	{
		return started;
	}

	public void PauseGame()
	{
		paused = true;
		Time.timeScale = 0f;
		// Paused at once: AudioController.PauseSound waits in game time, which now stands still.
		if (started)
			MasterAudio.PauseSoundGroup(AudioHelper.GetSound(patternManager.GetLeadGuitar()));
	}

	public void ContinueGame()
	{
		if (!paused)
			return;
		paused = false;
		Time.timeScale = 1f;
		if (started && gameState == GameState.Game)
			AudioController.Instance.ResumeSound(patternManager.GetLeadGuitar());
	}

	public void Button_Quit()
	{
		Time.timeScale = 1f;
		AudioController.Instance.StopSound(patternManager.GetLeadGuitar());
		GameController.Instance.LoadGameRoom();
	}

	/// <summary>
	/// OK on the introduction or info text: it closes, and the introduction is not shown again.
	/// </summary>
	public void Button_InfoOK()
	{
		AudioController.Instance.PlaySound(SoundClip.ButtonClick);
		GameController.Instance.GetSaveDataContainer().playerSaveData.miniGameFirstRun = false;
		PanelsController.Instance.ClosePanel(PanelsController.Instance.getTopPanel());
	}
}
