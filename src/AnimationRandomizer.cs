/*
 * Drives two Animator floats on the object named Player_Rig. One is a blend value that bounces
 * between 0 and 1 at a speed that eases toward a random target, and the other is a fresh random
 * number every RanValueLifetime seconds.
 */
using UnityEngine;

public class AnimationRandomizer : MonoBehaviour
{
	[SerializeField]
	Vector2 TreeVariationFrequencyPerScndMinMax = new Vector2(0, 1.5f);
	[SerializeField]
	Vector2 SpeedVariationFrequencyPerScndMinMax = new Vector2(2, 10);
	[SerializeField]
	float SpeedHardness = 4f;
	[SerializeField]
	float RanValueLifetime = 1f;

	Animator animator;
	
	float value;
	float speed = 1;
	float speedTarget = 1;
	int directionA = 1;

	// Use this for initialization
	void Start()
	{
		animator = GameObject.Find("Player_Rig").GetComponent<Animator>();

		ChangeSpeedTarget();
		GenerateRandomParameter();
	}
	
	// Update is called once per frame
	void Update()
	{
		ModifyBlendParameter();
	}

	void ModifyBlendParameter()
	{
		// Lerp with SpeedHardness * deltaTime eases speed toward its target rather than jumping to
		// it.
		speed = Mathf.Lerp(speed, speedTarget, SpeedHardness * Time.deltaTime);
		value += speed * Time.deltaTime * directionA;
		// The value ping-pongs, e.g. 0.98 + 1 * 0.033 = 1.013 is clamped to 1 and the direction
		// flips to downward.
		if (value >= 1)
		{
			value = 1;
			directionA *= -1; // change direction
		}
		else if (value <= 0)
		{
			value = 0;
			directionA *= -1; // change direction
		}
		
		animator.SetFloat("FloatBlendParameter", value);
	}

	void ChangeSpeedTarget()
	{
		// The next change comes after 1/x to 1/y seconds, which is 0.5 to 0.1 s with the defaults
		// (2, 10); the target speed is drawn from 0 to 1.5 units per second.
		Invoke("ChangeSpeedTarget", Random.Range(1 / SpeedVariationFrequencyPerScndMinMax.x, 1 / SpeedVariationFrequencyPerScndMinMax.y));
		speedTarget = Random.Range(TreeVariationFrequencyPerScndMinMax.x, TreeVariationFrequencyPerScndMinMax.y);
	}

	void GenerateRandomParameter()
	{
		animator.SetFloat("FloatRandomAniDecider", Random.Range(0f, 1f));

		Invoke("GenerateRandomParameter", RanValueLifetime);
	}

}
