/*
 * A spinning framed-coin pickup. Start and SeedList cache the child coin, the frame's fractal
 * pieces and the explosion, and OnEnable resets all of them so the object can be enabled again.
 * Update spins the frame while it is Idle. A trigger contact calls Collect, which switches to
 * Destroy, plays sounds, sends progress reports and collects the inner coin. Destroying then
 * scatters and shrinks the pieces over one second, and the frame's material follows the player's
 * double-coin status.
 */
using UnityEngine;
using System.Collections.Generic;

public class CoinFrame : MonoBehaviour
{
	[SerializeField]
	private GameObject sprite;

	private List<Fractal> fractals = new List<Fractal> ();
	private Transform fractalParent;
	private GameObject explosion;

	private Coin coin;
	private Vector3 coinPosition;
	private StateSwitcher stateSwitcher;
	private MeshRenderer[] meshRenderers;
	
	private States state;
	private float rotateSpeed;
	private float timer;
	private float destructionForce;
	
	private bool repositionCoin;
	private bool collected;
	private bool useDoubleCoinMaterial;

	/// <summary>
	/// Loaded once from Resources and shared by every instance; index 0 is used normally and index
	/// 1 while the player has the double coin.
	/// </summary>
	private static Material[] materials;

	private void Start () {

		if (GameController.Instance != null) {
			stateSwitcher = GameController.Instance.Player.GetComponent<StateSwitcher>();
		}

		explosion = transform.FindChild ("Explosion").gameObject;
		rotateSpeed = 200.0f;
		
		SeedList ();
		coin.coinAmount = 25;
		coinPosition = coin.transform.localPosition;
	}
	
	/// <summary>
	/// On the first enable this runs before Start, so fractals is still empty, coin is null and
	/// SetMaterial returns early; the explosion lookup below covers the same case.
	/// </summary>
	private void OnEnable () {

		state = States.Idle;
		
		foreach (Fractal f in fractals)
		{
			f.trans.position = fractalParent.transform.position;
			f.trans.localScale = f.origScale;
		}
		
		if (coin != null)
		{
			// Makes the next Update put the coin back into the Framed state at its stored local
			// position.
			repositionCoin = false;
		}
		
		if (materials == null)
		{
			materials = new Material[2];
			for (int i = 0; i < materials.Length; i++)
			{
				materials[i] = Resources.Load ("Materials/Frame " + (i + 1)) as Material;
			}
		}
		
		SetMaterial ();
		
		if ( !explosion )
			explosion = transform.FindChild ("Explosion").gameObject;
		explosion.SetActive (false);
		collected = false;
		// Destroying counts this down to zero, which drives the one-second shrink of the pieces.
		timer = 1;
	}
	
	private void SeedList () {
		fractalParent = transform.Find ("FrameFractal");
		
		for (int i=0, size = fractalParent.childCount ; i<size ; i++) {
			Fractal f = new Fractal ();
			f.trans = fractalParent.GetChild (i);
			// Random scatter direction in the XY plane, each component between -1 and 1.
			f.vector = new Vector3 (Random.Range (-1.0f, 1.0f), Random.Range (-1.0f, 1.0f), 0);
			f.origScale = f.trans.localScale;
			fractals.Add (f);
		}
		
		coin = transform.Find ("FrameCoin").GetComponent<Coin> ();
		coin.SetState (Coin.States.Framed);
		meshRenderers = fractalParent.GetComponentsInChildren<MeshRenderer> ();
	}
	
	private void Update () {

		if(!repositionCoin)
		{
			coin.SetState (Coin.States.Framed);
			coin.transform.localPosition = coinPosition;
			repositionCoin = true;
		}
		
		// Materials are reapplied only when the double-coin status differs from the last one
		// applied.
		if (stateSwitcher.HasDoubleCoin() != useDoubleCoinMaterial)
			SetMaterial();

		switch (state) {
		case States.Idle:			Rotation ();		break;
		case States.Destroy:		Destroying ();		break;
		}
	}
	
	private void Destroying () {
		
		// The timer is clamped at zero so the lerp factor 1 - timer never goes past 1.
		if (timer > 0) {
			timer -= Time.deltaTime;
			if (timer <= 0)
				timer = 0;
		}
		
		foreach (Fractal f in fractals) {
			f.trans.position += f.vector * destructionForce * Time.deltaTime;
			// At timer 0.5 a piece is at half its original scale, and at 0 it is gone; meanwhile
			// it moves by its direction times destructionForce (10 to 15) each second.
			f.trans.localScale = Vector3.Lerp (f.origScale, Vector3.zero, 1 - timer);
		}
	}
	
	private void Rotation () {
		transform.Rotate (Vector3.up * rotateSpeed * Time.deltaTime);
	}
	
	private void Collect () {

		// Guards against a second collection while the frame is already breaking apart.
		if (state == States.Destroy)
			return;

		collected = true;
		state = States.Destroy;
		destructionForce = Random.Range (10.0f, 15.0f);
		explosion.SetActive (true);

		GameController.Instance.AudioController.PlaySound(SoundClip.CrowdCheer);
		GameController.Instance.AudioController.PlaySound(SoundClip.FramedRecord);
		MissionController.instance.SendInfo(new MissionInfo.MissionTouchInfo(MissionInfo.MissionTouchInfo.Target.Record));
		HOFController.instance.SendInfo (new HOFInfo.HOFCollectionInfo(HOFInfo.HOFCollectionInfo.Target.Frame));
		AchievementController.instance.SendInfo (new AchievementInfo.AchievementSendInfo(AchievementInfo.AchievementSendInfo.Target.Frame, null));

		GameController.Instance.ScrollController.GetLightHandler ().FocusPlayer ();

		explosion.transform.eulerAngles = new Vector3 (0, -1 * transform.rotation.y, 0 );
		if(sprite)
		sprite.transform.eulerAngles = new Vector3 (0, -1 * transform.rotation.y, 0 );

		coin.Collect ();
	}
	
	private void OnTriggerEnter2D (Collider2D col) {
		// Any 2D trigger contact collects the frame, but only once until the next OnEnable.
		if (!collected)
			Collect ();
	}
	
	private void SetMaterial ()
	{
		if (materials == null || stateSwitcher == null)
			return;
		
		if (materials.Length == 0)
			return;
		
		useDoubleCoinMaterial = stateSwitcher.HasDoubleCoin();
		
		if (useDoubleCoinMaterial)
		{
			foreach (MeshRenderer mr in meshRenderers)
			{
				mr.sharedMaterial = materials[1];
			}
		}
		else
		{
			foreach (MeshRenderer mr in meshRenderers)
			{
				mr.sharedMaterial = materials[0];
			}
		}
	}
	
	private struct Fractal {
		public Transform trans;
		public Vector3 vector;
		public Vector3 origScale;
	}
	
	private enum States {
		Idle,
		Destroy
	}
}
