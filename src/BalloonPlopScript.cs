/*
 * Pops a row of hovering balloons one at a time after the player touches this trigger, and the
 * character hanging under them tips with each pop. Init runs once to gather and sort the balloon
 * animators. OnEnable resets everything each time the object is enabled, OnTriggerEnter2D starts
 * the popping, Update pops on random intervals, and StartFlyAway takes over from there.
 */
using UnityEngine;
using System.Collections.Generic;

public class BalloonPlopScript : MonoBehaviour 
{
	[SerializeField]
	private Vector2 plopSpeed;

	List<Animator> ballonAnimatorsList;

	[SerializeField]
	private GameObject Sharky;

	bool plopBalloons;
	bool flyBalloons;

	float timer;
	int i;

	void OnEnable()
	{
		if(ballonAnimatorsList == null)
			Init();

		timer = 0.0f;

		i = 0;

		plopBalloons = false;
		flyBalloons = false;

		GetComponent<Collider2D>().enabled = true;
		
		Sharky.GetComponent<Rigidbody2D>().isKinematic = true;
		Sharky.GetComponent<Rigidbody2D>().angularVelocity = 0;
		Sharky.GetComponent<HoverScript>().enabled = true;
		
		foreach(Animator a in ballonAnimatorsList)
		{
			a.Play("Pop");
			// Holds the animator in its Pop state at speed 0; Update sets the speed to 1 when this
			// balloon's turn comes.
			a.speed = 0;
			a.transform.parent.Find("Rope").GetComponent<SpriteRenderer>().enabled = true;
		}

		Sharky.SetActive(true);

	}

	void Init()
	{
		Animator[] balloons = GetComponentsInChildren<Animator>();
		ballonAnimatorsList = new List<Animator>();
		
		foreach(Animator a in balloons)
		{
			ballonAnimatorsList.Add(a);
		}
		
		// Sorted by world x, so the balloons pop from left to right.
		ballonAnimatorsList.Sort((Animator a1, Animator a2) => a1.transform.position.x.CompareTo(a2.transform.position.x));

		Sharky.SetActive(true);

		foreach(Animator a in ballonAnimatorsList)
		{
			a.transform.parent.GetComponent<HoverScript>().DoHover(true);
			a.transform.parent.Find("Rope").GetComponent<SpriteRenderer>().enabled = true;
			Destroy(a.transform.parent.gameObject.GetComponent<Rigidbody2D>());

		}
	}

	void OnTriggerEnter2D(Collider2D other)
	{
		if(other.CompareTag("Player")){
			plopBalloons = true;

			Sharky.GetComponent<Rigidbody2D>().isKinematic = false;

			// Turning the collider off keeps a second contact from starting the sequence again.
			GetComponent<Collider2D>().enabled = false;
		}
	}

	public void StartFlyAway(){

		Sharky.SetActive(false);
		flyBalloons = true;
		
		foreach(Animator a in ballonAnimatorsList)
		{
			a.transform.parent.GetComponent<BalloonScript>().Plop();
		}
	}

	void Update () 
	{
		if(plopBalloons && !flyBalloons)
		{
			if(timer > 0)
			{
				timer -= Time.deltaTime;
			}
			
			// A while loop lets several balloons pop in one frame when the interval is shorter
			// than the frame; e.g. timer at -0.03 with intervals of 0.02 pops at -0.01 and again
			// at 0.01.
			while(timer <= 0)
			{
				timer += Random.Range(plopSpeed.x, plopSpeed.y);
				
				ballonAnimatorsList[i].SetTrigger("TriggerBalloonPlop");
				ballonAnimatorsList[i].speed=1;
				ballonAnimatorsList[i].transform.parent.Find("Rope").GetComponent<SpriteRenderer>().enabled = false;
				
				i++;

				Sharky.GetComponent<Rigidbody2D>().AddTorque(3.5f);

				// After the last balloon, popping stops and Sharky's hover is switched off.
				if(i == ballonAnimatorsList.Count){
					plopBalloons = false;
					Sharky.GetComponent<HoverScript>().enabled = false;
					break;
				}
			}
		}
	}
}
