/*
 * Lets the object's animation play when the player touches it, and on the first touch after each
 * enable sends one mission event for the variant reported by the sprite controller.
 */
using UnityEngine;

public class Burger : MonoBehaviour {

	bool sendInfo;
	Animator animator;

    void OnEnable()
    {
        sendInfo = false;
		animator = GetComponent<Animator>();
		// The animator stays off until a player touch turns it on.
		animator.enabled = false;
	}

	public void OnTriggerEnter2D(Collider2D other)
	{
		if(other.CompareTag("Player"))
		{
			animator.enabled = true;

			// Later touches still enable the animator but send no further mission event.
			if(sendInfo)
			{
				return;
			}

			// A variant with no case here sends nothing, yet sendInfo is still set below.
			switch(SpriteController.Instance.GetBurgerVariation())
			{
			case SpriteController.BurgerVariantionType.Burger:
				MissionController.instance.SendInfo(new MissionInfo.MissionTouchInfo(MissionInfo.MissionTouchInfo.Target.Burger));
				break;
			case SpriteController.BurgerVariantionType.Pizza:
				MissionController.instance.SendInfo(new MissionInfo.MissionTouchInfo(MissionInfo.MissionTouchInfo.Target.Pizza));
				break;
			case SpriteController.BurgerVariantionType.Telephonebooth:
				MissionController.instance.SendInfo(new MissionInfo.MissionTouchInfo(MissionInfo.MissionTouchInfo.Target.TelephoneBooth));
				break;
			case SpriteController.BurgerVariantionType.Toilet:
				MissionController.instance.SendInfo(new MissionInfo.MissionTouchInfo(MissionInfo.MissionTouchInfo.Target.Toilet));
				break;
			}

			sendInfo = true;
		}
	}
}
