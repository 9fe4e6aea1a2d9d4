using UnityEngine;

public class Sprite2DAnimation : MonoBehaviour
{
	//- PUBLIC VARIABLES -//
	[SerializeField] private bool loop = true;						//Holds whether the animation should loop or play once
	[SerializeField] private Sprite[] sprites = null;				//Holds all sprites in the animation
	[SerializeField] private float speed = 0;						//Holds the speed at which the animation updates
	[SerializeField] private bool isCoinLightning = false;			//Special boolean only used for the coinlightning in the display
	[SerializeField] private float coinLightningScale = 1f;			//The scale of each lighting sprite, only used by the coinLightning
	[SerializeField] private int coinLightningOffset = 0;			//The offset of the lightning from the detonator, only used for the coinLightning
	
	//- PRIVATE VARIABLES -//
	private UI2DSprite sprite2D;									//Reference to the main, active sprite
	private int index;												//Holds the current sprite index
	private float timer;											//Used to animate the sprite
	
	void Start () {
		this.sprite2D = this.GetComponent<UI2DSprite>();
		// First frame change comes after one full interval.
		this.timer = speed;
		this.index = 0;
	}
	
	//Used to restart the animation
	public void Play () {
		if (this.transform.name == "CoinBarLightning") AudioController.Instance.PlaySound(SoundClip.Coinbar);
		this.enabled = true;
		this.index = 0;
	}
	void Update() {
		if (this.timer > 0) {
			this.timer -= Time.deltaTime;
			if (timer <= 0) {
				this.timer = this.speed;
				this.index++;

				// Past the end, a looping animation wraps to 0; a one-shot animation disables
				// itself and holds the last sprite.
				if (this.index >= this.sprites.Length) {
					if (this.loop) {
						this.Play();
						this.index = 0;
					} else {
						this.enabled = false;
						this.index = this.sprites.Length-1;
					}
				}

				// A null entry is assigned straight to sprite2D instead of being queued with
				// nextSprite.
				if (this.sprites[index] != null) {
					this.sprite2D.nextSprite = sprites[index];
					if (this.isCoinLightning) {
						// Lightning frames are resized by the scale and shifted by each frame's
						// bounds center minus the offset, so they stay attached to the detonator.
						this.sprite2D.SetDimensions((int)(this.sprites[index].rect.width*this.coinLightningScale), (int)(this.sprites[index].rect.height*this.coinLightningScale));
						this.transform.localPosition = new Vector3(this.sprites[index].bounds.center.x*this.sprites[index].rect.width*this.coinLightningScale - this.coinLightningOffset, 0f, 0f);
					}
				} else {
					this.sprite2D.sprite2D = this.sprites[index];
				}
			}
		}
	}
}
