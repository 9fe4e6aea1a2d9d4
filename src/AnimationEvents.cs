/*
 * Public parameterless handlers that play sounds, spawn guitar-smash props, freeze the animator or
 * remove objects, each reading the player, scene and audio state from the GameController and
 * AudioController singletons. Awake loads the smash prefabs only when smashGuitar is set, and
 * Start caches the player's two control components only in the Game scene; MakeStep depends on
 * that cache, and the smash handlers depend on the loaded prefabs.
 */
using UnityEngine;
using System;
using DarkTonic.MasterAudio;

public class AnimationEvents : MonoBehaviour
{
	GameObject smashAnimation;
	GameObject brokenGuitar;
	GameObject stage;
	[SerializeField]
	bool smashGuitar;
	[SerializeField]
	bool reuse;
	PlayerControl_Default defaultPlayer;
	PlayerControl_LevelEnd endPlayer;

	void Awake()
	{
		// When smashGuitar is off, smashAnimation, brokenGuitar and stage stay null.
		if (smashGuitar) {
			smashAnimation = Resources.Load<GameObject>("LevelObjects/GuitarSmash");
			brokenGuitar = Resources.Load<GameObject>("LevelObjects/BrokenGuitar");
			stage = GameObject.Find("StageCollider");
		}
	}

	void Start()
	{
		// In any other scene both cached components stay null.
		if (GameController.Instance.sceneLoaded == GameController.Scenes.Game) {
			defaultPlayer = GameController.Instance.Player.GetComponent<PlayerControl_Default>();
			endPlayer = GameController.Instance.Player.GetComponent<PlayerControl_LevelEnd>();
		}
	}

	public void MakeStep()
	{
		// Both components are checked on their own, so if both are enabled, both create walk
		// sounds.
		if (defaultPlayer.enabled) {
			defaultPlayer.CreateWalkSounds();
		}
		if (endPlayer.enabled) {
			endPlayer.CreateWalkSounds();
		}
	}

	public void SpawnCloud()
	{
		// This gate reads the player's PlayerControl_Stage flag, not this component's smashGuitar
		// field.
		if (!GameController.Instance.Player.GetComponent<PlayerControl_Stage>().smashGuitar) {
			return;
		}
		GameObject walkableObject = GameController.Instance.Player.GetComponent<PlayerCollisionResponder>().walkableObject;
		GameObject cloud = UnityEngine.Object.Instantiate(smashAnimation, GameController.Instance.Player.transform.position,
		                              Quaternion.identity) as GameObject;
		// The offset is applied in world space, e.g. a player at (2, 0, 0) gives a cloud at (2.88,
		// 0, 0.076).
		cloud.transform.position += new Vector3(0.88f, 0, 0.076f);
		// Parenting to the surface the player stands on makes the cloud move with it; the stage is
		// the fallback, and with neither the cloud stays at the scene root.
		if (walkableObject != null)
			cloud.transform.parent = walkableObject.transform;
		else if (stage != null)
			cloud.transform.parent = stage.transform;
	}

	public void SmashGuitar()
	{
		if (!GameController.Instance.Player.GetComponent<PlayerControl_Stage>().smashGuitar) {
			return;
		}
		GameObject walkableObject = GameController.Instance.Player.GetComponent<PlayerCollisionResponder>().walkableObject;
		GameObject smashedGuitar = UnityEngine.Object.Instantiate(brokenGuitar, GameController.Instance.Player.transform.position,
		                              Quaternion.Euler(0f, 0f, 90f)) as GameObject;
		smashedGuitar.transform.position += new Vector3(0.7f, 0, 0.075f);
		if (walkableObject != null)
			smashedGuitar.transform.parent = walkableObject.transform;
		else if (stage != null)
			smashedGuitar.transform.parent = stage.transform;
	}

	public void StartCheer()
	{
		GameController.Instance.AudioController.PlaySound(SoundClip.CrowdCheer);
	}

	public void StartVocal()
	{
		// Invoke looks the method up by its name string, so renaming StartVocalDelayed silently
		// stops the vocal; it plays 0.9 seconds later.
		Invoke("StartVocalDelayed", 0.9f);
	}

	public void StartVocalDelayed()
	{
		AudioController.Instance.PlayVocal(VocalClip.Start);
	}

	public void PlaySmash()
	{
		GameController.Instance.AudioController.PlaySound(SoundClip.GuitarSmash);
	}

	public void Revive()
	{
		GameController.Instance.Revive();
	}

	public void StopAnimation()
	{
		// Turning off the Animator freezes the object in its current pose.
		transform.GetComponent<Animator>().enabled = false;
	}

	public void Destroy()
	{
		// The object is handed to AssetLoaderSDL with the serialized reuse flag instead of being
		// destroyed directly.
		AssetLoaderSDL.Instance.RemoveAsset(transform.gameObject, reuse);
	}

	public void DestroyParent()
	{
		// This needs a parent transform to exist.
		AssetLoaderSDL.Instance.RemoveAsset(transform.parent.gameObject, reuse);
	}

	public void Eat()
	{
		AudioController.Instance.PlaySound(SoundClip.Eat);
	}

	public void Drink()
	{
		AudioController.Instance.PlaySound(SoundClip.Drink);
	}

	public void Drumstick()
	{
		AudioController.Instance.PlaySound(SoundClip.Drumstick);
	}

	public void Laugh()
	{
		// Any gender other than Female gets the male clip; Phone and Whistle follow the same rule.
		if (GameController.Instance.GetPlayerGender() == PlayerGender.Female)
		{
			AudioController.Instance.PlaySound(SoundClip.LaughFemale);
		}
		else
			AudioController.Instance.PlaySound(SoundClip.LaughMale);
	}

	public void Phone()
	{
		if (GameController.Instance.GetPlayerGender() == PlayerGender.Female)
		{
			AudioController.Instance.PlaySound(SoundClip.PhoneFemale);
		}
		else
			AudioController.Instance.PlaySound(SoundClip.PhoneMale);
	}

	public void Whistle()
	{
		if (GameController.Instance.GetPlayerGender() == PlayerGender.Female)
		{
			AudioController.Instance.PlaySound(SoundClip.WhistleFemale);
		}
		else
			AudioController.Instance.PlaySound(SoundClip.WhistleMale);
	}

	public void Headbang()
	{
		AudioController.Instance.PlayVocal(VocalClip.Cheer, 1);
	}
}
