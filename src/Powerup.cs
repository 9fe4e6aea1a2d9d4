/*
 * A collectible that carries one power-up kind, shows it as a bubble or a spinning gadget, and
 * hands it over when the player touches it. Init runs lazily from Start or SetPower, whichever
 * comes first; it caches child objects and the player and builds the icon-name table. OnEnable
 * resets the per-pickup state so the object can be shown again. OnDisable reports a missed
 * power-up to MissionController if it was never taken. Only the kind is serialized, as a single
 * int.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Powerup : SerializeLevelObject
{
    [SerializeField]StateSwitcher.PowerUps powerup;
    string [] spriteList;
    SpriteRenderer sRenderer;
    BoxCollider2D bCollider;

    private bool init = false;
    void Start()
    {
        Init();
    }

    void Init()
    {
        if (init) return;
        init = true;

        // The table is sized to the enum's member count, and SetPower reads it by (int)powerup.
        // Each fixed index below is therefore taken as the enum value with that number, and slots
        // not filled stay null.
        spriteList = new string[System.Enum.GetNames(typeof(StateSwitcher.PowerUps)).Length];
        spriteList[1] = PowerupIconSpriteName(StateSwitcher.PowerUps.Balloon);
		spriteList[2] = PowerupIconSpriteName(StateSwitcher.PowerUps.Boat);
		spriteList[3] = PowerupIconSpriteName(StateSwitcher.PowerUps.Boost);
		spriteList[4] = PowerupIconSpriteName(StateSwitcher.PowerUps.Surfing);
		spriteList[6] = PowerupIconSpriteName(StateSwitcher.PowerUps.Magnet);
		spriteList[7] = PowerupIconSpriteName(StateSwitcher.PowerUps.DoubleCoin);
		spriteList[9] = PowerupIconSpriteName(StateSwitcher.PowerUps.Stone);
		spriteList[12] = PowerupIconSpriteName(StateSwitcher.PowerUps.RandomPowerUp);
		spriteList[13] = PowerupIconSpriteName(StateSwitcher.PowerUps.RandomGadget);


		sRenderer = transform.FindChild ("Icon").GetComponent<SpriteRenderer>();
        bubble = transform.Find("BubbleIdle").gameObject;
        gadget = transform.Find("Gadget").gameObject;

        bCollider = GetComponent<BoxCollider2D>();
        player = GameController.Instance.Player.transform;

        bubble.SetActive(false);
        gadget.SetActive(false);
    }
    /// <summary>
    /// Set on pickup so a second trigger contact gives nothing. OnEnable clears it and OnDisable
    /// reads it.
    /// </summary>
    bool gotPower;

    /// <summary>
    /// On the first enable this runs before Start, so the cached references are still null and the
    /// checks skip them. The rotation speed goes back to -50 because AnimateGadget drives it
    /// further negative.
    /// </summary>
    void OnEnable()
    {
        gotPower = false;
        gadgetRotationSpeed = -50f;
        if (sRenderer)
        {
            sRenderer.enabled = true;
        }
        if (gadget)
        {
            gadget.transform.localScale = Vector3.one;
        }
        if (bCollider)
        {
            bCollider.enabled = true;
        }
        transform.FindChild("BubbleBurst").gameObject.SetActive(false);
        transform.FindChild("Icon").gameObject.SetActive(true);
    }

    bool isMagnetic = false;
    float gadgetRotationSpeed;

    /// <summary>
    /// Calls Init first, so it can run before Start. Kinds that StateSwitcher.IsGadget accepts show
    /// the gadget with its rotation reset; all others show the idle bubble.
    /// </summary>
    public void SetPower( StateSwitcher.PowerUps p, bool isMagnetic = false )
    {
        if (!init) Init();
        this.powerup = p;
        sRenderer.enabled = true;

		sRenderer.sprite = SpriteLoader.GetSprite( "powerup", spriteList[(int)powerup], false );

        this.isMagnetic = isMagnetic;

        if (GameController.Instance.Player.GetComponent<StateSwitcher>().IsGadget(p))
        {
            gadget.SetActive(true);
            gadget.transform.localEulerAngles = Vector3.zero;
            bubble.SetActive(false);
        }
        else
        {
            bubble.SetActive(true);
            gadget.SetActive(false);
        }
    }

    public StateSwitcher.PowerUps GetPower()
    {
        return powerup;
    }

    GameObject bubble;
    GameObject gadget;
    Transform player;

    // Update is called once per frame
    void Update()
    {
        // rotate the gadget symbol
	    if(gadget.activeSelf) {
            gadget.transform.Rotate(Vector3.forward * gadgetRotationSpeed * Time.deltaTime);
	    }
    
        // a magnetic powerup moves towards the player
		if (isMagnetic)
        {
            // Acts only within 1 unit of the player horizontally, and only on y, easing toward 1
            // unit above the player. At 60 fps the factor is 7.5 / 60 = 0.125, so each frame
            // closes 12.5% of the gap.
            if (Mathf.Abs(transform.position.x - player.position.x) < 1f)
            {
                transform.position = new Vector3(transform.position.x, Mathf.Lerp(transform.position.y, player.position.y + 1f, 7.5f * Time.deltaTime), transform.position.z);
            }
        }
    }

    /// <summary>
    /// Pops the gadget and then shrinks it away while spinning it ever faster. The first 0.25 s
    /// grows the scale from 1 to 1 + (1 - cos(π/2)) / 2 = 1.5. The next 0.5 s follows 1.5·cos(πt),
    /// from 1.5 down to 0 at t = 0.5, so the two phases join at 1.5. Each frame the rotation speed
    /// drops by 200·dt·speedFactor, while speedFactor gains 4 per second.
    /// </summary>
    public IEnumerator AnimateGadget()
    {
        float speedFactor = 1f;

		//scale up
		float timer = 0;
		while (timer < 0.25f)
		{
			timer += Time.deltaTime;
            
            float scale = 1f + (1f - Mathf.Cos(timer * 2f * Mathf.PI)) / 2f;
			gadget.transform.localScale = new Vector3(scale, scale, 1f);


            speedFactor += Time.deltaTime * 4f;
            gadgetRotationSpeed -= Time.deltaTime * 200f * speedFactor;

			yield return null;
		}

		// scale down
		timer = 0;
		while (timer < 0.5f)
		{
            timer += Time.deltaTime;
			float scale = 1.5f * Mathf.Cos(timer * Mathf.PI);
			gadget.transform.localScale = new Vector3(scale, scale, 1f);

            speedFactor += Time.deltaTime * 4f;
            gadgetRotationSpeed -= Time.deltaTime * 200f * speedFactor;

			yield return null;
		}
        gadget.SetActive(false);
	}


    // we assume the object is born with a player, if not, there will be a runtime error.
    void OnTriggerEnter2D(Collider2D col)
    {
        // interact with the player
        if (col.CompareTag("Player") &&
            GameController.Instance.Player.GetComponent<StateSwitcher>().GetCurrentControl().playerDead == false
            && !gotPower)
        {
            // Set first, so further contacts during this pickup are ignored.
            gotPower = true;
            // DoubleCoin goes to the coin bar; every other kind goes to the player's
            // StateSwitcher.
            if( powerup == StateSwitcher.PowerUps.DoubleCoin )
			{
                CoinBar.Instance.Action();
            }
			else
			{
                GameController.Instance.Player.GetComponent<StateSwitcher>().GetPowerup(powerup);
            }


            transform.FindChild("Icon").gameObject.SetActive(false);
            bCollider.enabled = false;
            // A bubble display swaps the idle bubble for the burst child; the gadget display plays
            // AnimateGadget instead.
            if (bubble.activeSelf) {
                transform.FindChild("BubbleIdle").gameObject.SetActive(false);
                transform.FindChild("BubbleBurst").gameObject.SetActive(true);
            }
            else
            {
                StartCoroutine(AnimateGadget());
            }
            // Only these five kinds are reported to HOFController; other kinds send nothing.
            switch (powerup) {
                case StateSwitcher.PowerUps.Boat:
                    HOFController.instance.SendInfo(
                        new HOFInfo.HOFCollectionInfo( HOFInfo.HOFCollectionInfo.Target.Boat ) );
                    break;
                case StateSwitcher.PowerUps.Boost:
                    HOFController.instance.SendInfo(
                        new HOFInfo.HOFCollectionInfo(HOFInfo.HOFCollectionInfo.Target.Boost));
                    break;
                case StateSwitcher.PowerUps.Balloon:
                    HOFController.instance.SendInfo(
                        new HOFInfo.HOFCollectionInfo(HOFInfo.HOFCollectionInfo.Target.Balloon));
                    break;
                case StateSwitcher.PowerUps.Surfing:
                    HOFController.instance.SendInfo(
                        new HOFInfo.HOFCollectionInfo(HOFInfo.HOFCollectionInfo.Target.Surfboard));
                    break;
                case StateSwitcher.PowerUps.Stone:
                    HOFController.instance.SendInfo(
                        new HOFInfo.HOFCollectionInfo(HOFInfo.HOFCollectionInfo.Target.Stone));
                    break;

            }
        }
    }







    /// <summary>
    /// Both random kinds share one icon, and kinds not listed give an empty name.
    /// </summary>
    public static string PowerupIconSpriteName( StateSwitcher.PowerUps pu )
    {
        switch (pu)
        {
            case StateSwitcher.PowerUps.Balloon:
                return "spr_CollectBalloon2";
            case StateSwitcher.PowerUps.Boat:
                return "spr_CollectBoat01";
            case StateSwitcher.PowerUps.Boost:
                return "spr_CollectBoost";
            case StateSwitcher.PowerUps.Surfing:
                return "spr_CollectSurfboard01";
            case StateSwitcher.PowerUps.Magnet:
                return "spr_CollectMagnet";
            case StateSwitcher.PowerUps.DoubleCoin:
                return "spr_CollectDoubleCoinl";
            case StateSwitcher.PowerUps.Stone:
                return "spr_CollectStone01";
            case StateSwitcher.PowerUps.RandomPowerUp:
                return "spr_CollectSpecial";
            case StateSwitcher.PowerUps.RandomGadget:
                return "spr_CollectSpecial";
            default:
                return string.Empty;
        }
    }

	/// <summary>
	/// Counts as a miss only while a game is running, the power-up was not taken and Init has run.
	/// </summary>
	void OnDisable() {

        if (GameController.Instance.GetGameStarted() && 
            !gotPower && init) {
            MissionController.instance.SendInfo(
                new MissionInfo.MissionMissInfo( MissionInfo.MissionMissInfo.Target.Powerup,powerup ) );
		}
	}


    public override void Deserialize(List<object> objects)
    {
        // The value arrives as a boxed int. Visuals are applied only while a game is running and
        // the power is not Default; otherwise SetPower does that later.
        powerup = (StateSwitcher.PowerUps)(int)objects[0];
        if (GameController.Instance && 
            GameController.Instance.GetGameStarted() &&
            powerup != StateSwitcher.PowerUps.Default)
        {
            SetPower(powerup);

        }
	}

    /// <summary>
    /// Writes one entry, the kind as a boxed int, which Deserialize reads back from index 0.
    /// </summary>
    public override List<object> Serialize()
    {
        List<object> retval = new List<object>();
		retval.Add ((int)powerup);
        return retval;
    }
}
