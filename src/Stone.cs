/*
 * Spins a sphere and a stone together and switches between them. ActivateStone and ActivateSphere
 * play tweens forward or backward and start a timed fade of stone alpha and lava opacity, which
 * Update advances each frame. Lava saturation follows a curve of an outside value, and an FX
 * sprite fades out as its tween progresses.
 */
using UnityEngine;
using System.Collections.Generic;

public class Stone : MonoBehaviour{

	[SerializeField]
	private List<UITweener> ActivateStoneTweens;
	[SerializeField]
	private List<UITweener> SphereBounceTweens;
	[SerializeField]
	private UITweener StoneFX;

	[SerializeField]
	private AnimationCurve glowCurve;

    private Transform RotateAnchorSphere;
    private Transform RotateAnchorStone;
	
	private Material lavamaterial;
	private SpriteRenderer stoneRenderer;
	private SpriteRenderer stoneFXRenderer;
	
	private bool stoneActive;
	private bool transition;

	private int shaderSaturationPropertyID;
	private int shaderOpacityPropertyID;

	private float rotationSpeed;
	private float stoneAlpha;

    private void Awake()
    {
		// Copying the loaded material means the SetFloat calls change only this stone's lava and
		// leave the shared asset alone.
		lavamaterial = new Material(Resources.Load<Material>("Materials/Stoneplayer/Lava"));
		stoneRenderer = transform.Find("Stone/Stone").GetComponent<SpriteRenderer>();
		stoneFXRenderer = transform.Find("Stone/FX").GetComponent<SpriteRenderer>();

		transform.Find("Stone/Lava").renderer.sharedMaterial = lavamaterial;

		shaderSaturationPropertyID = Shader.PropertyToID("_Saturation");
		shaderOpacityPropertyID = Shader.PropertyToID("_Opacity");
        
        RotateAnchorSphere = transform.Find("Sphere/Sphere");
        RotateAnchorStone = transform.Find("Stone");
    }

	private void Update()
	{
		if(this.transition){
			HandleTransition();
		}
        Rotate();
		UpdateStoneFX();
    }

	private void HandleTransition()
	{
		// stoneAlpha moves at 5 per second, from 0 up to 1.5 or back down to 0, which takes about
		// 0.3 s. At the end, exact values are written because the last step overshoots.
		if(this.stoneActive)
		{
			if(stoneAlpha< 1.5f){
				stoneAlpha += Time.deltaTime * 5;
				UpdateStoneAlpha(stoneAlpha);
			}else{
				stoneRenderer.color = new Color(stoneRenderer.color.r, stoneRenderer.color.g, stoneRenderer.color.b, 1);
				lavamaterial.SetFloat(shaderOpacityPropertyID, 1);
				transition = false;
			}
		}else{
			if(stoneAlpha > 0){
				stoneAlpha -= Time.deltaTime * 5;
				UpdateStoneAlpha(stoneAlpha);
			}else{
				stoneRenderer.color = new Color(stoneRenderer.color.r, stoneRenderer.color.g, stoneRenderer.color.b, 0);
				lavamaterial.SetFloat(shaderOpacityPropertyID, 0);
				transition = false;
			}
		}
	}

    private void Rotate()
    {
        RotateAnchorSphere.Rotate(-Vector3.forward * Time.deltaTime * this.rotationSpeed * 40);
        RotateAnchorStone.Rotate(-Vector3.forward * Time.deltaTime * this.rotationSpeed * 40);
        // Speed eases toward 0.5 and never reaches zero; at speed 10 and a 0.02 s frame it drops
        // to 10 + (0.5 - 10) * 0.04 = 9.62.
        this.rotationSpeed = Mathf.Lerp(this.rotationSpeed, 0.5f, Time.deltaTime * 2);
    }

	public void SetRotationSpeed(float value)
	{
		this.rotationSpeed = value;
	}

	public void UpdateLavaGlow(float value)
	{
		this.lavamaterial.SetFloat(shaderSaturationPropertyID, this.glowCurve.Evaluate(value));
	}

	/// <summary>
	/// The stone appears over 0 to 1, then the lava over 1 to 1.5; for example, 1.25 gives stone
	/// alpha 1 and lava opacity 0.5.
	/// </summary>
	private void UpdateStoneAlpha(float value)
	{
		float a = Mathf.Clamp(value, 0f, 1f);
		float b = Mathf.Clamp((value - 1f) * 2, 0f, 1f);
		this.stoneRenderer.color = new Color(this.stoneRenderer.color.r, this.stoneRenderer.color.g, this.stoneRenderer.color.b, a);
		this.lavamaterial.SetFloat(shaderOpacityPropertyID, b);
	}

	public void ActivateStone()
	{
		// The guard makes repeated calls do nothing until ActivateSphere switches back.
		if (this.stoneActive) return;
		this.stoneActive = true;
		this.transition = true;
		PlayTweens(this.ActivateStoneTweens, false, false);
	}

	public void ActivateSphere()
	{
		if (!this.stoneActive) return;
		this.stoneActive = false;
		this.transition = true;
		SquashSphere();
		PlayTweens(this.ActivateStoneTweens, true, false);
	}

	public void SquashSphere()
	{
		PlayTweens(this.SphereBounceTweens, false, true);
	}

	/// <summary>
	/// Activation tweens play without a reset, so a switch made mid-animation reverses from the
	/// current point; bounce tweens restart each time.
	/// </summary>
	private void PlayTweens(List<UITweener> tweenlist, bool reverse = false, bool reset = true)
	{
		foreach (UITweener t in tweenlist)
		{
			if (reset) t.ResetToBeginning();
			if (reverse)
			{
				t.PlayReverse();
			}
			else
			{
				t.PlayForward();
			}
		}
	}

	public void PlayStoneEffect()
	{
		this.StoneFX.ResetToBeginning();
		this.StoneFX.PlayForward();
	}

	private void UpdateStoneFX()
	{
		if (this.StoneFX.enabled)
		{
			// Alpha falls from 0.6 to 0 as the tween factor goes from 0 to 1.
			stoneFXRenderer.color = new Color(stoneFXRenderer.color.r, stoneFXRenderer.color.g, stoneFXRenderer.color.b, 0.6f - this.StoneFX.tweenFactor * 0.6f);
		}
	}

	public void EndStoneFX()
	{
		stoneFXRenderer.color = new Color(stoneFXRenderer.color.r, stoneFXRenderer.color.g, stoneFXRenderer.color.b, 0);
	}
	
}
