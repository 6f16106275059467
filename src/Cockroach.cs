/*
 * Keeps a cockroach model hidden until skitter is called, then runs a coroutine that switches the
 * Animator between paused (idle) and playing (moving) phases. Each phase gets a random length and
 * speed. About 30 seconds of frame time after starting, the coroutine freezes the animation and
 * ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Cockroach : MonoBehaviour
{
	public float speed;
	public float skitterTime;
	public float idleTime;
	public float timer;
	public bool idling;

	private Animator anim;
	private Renderer render;
	private Renderer[] appendages;

	private int idleHash = Animator.StringToHash("Idle");
	private float stopTimer;
	private float stopTime = 30f;

	void Awake()
	{
		anim = GetComponent<Animator>();
		render = GetComponent<Renderer>();
		appendages = transform.GetComponentsInChildren<Renderer>();
		
		// Animator speed 0 holds the current pose, so skittering can fake stopping and moving by
		// switching between 0 and speed.
		anim.speed = 0;
		render.enabled = false;
		for(int i = 0; i < appendages.Length; i++)
		{
			appendages[i].enabled = false;
		}
	}

	public void skitter()
	{
		StartCoroutine(skittering());
	}

	IEnumerator skittering()
	{
		render.enabled = true;
		for(int i = 0; i < appendages.Length; i++)
		{
			appendages[i].enabled = true;
		}

		newSkitterPattern();
		// The int overload of Random.Range excludes its upper bound, so this gives 0 or 1: a coin
		// flip for starting idle.
		int isIdling = Random.Range(0, 2);
		if(isIdling == 0) 
			idling = true;
		else 
			idling = false;

		if(idling)
		{
			anim.speed = 0;
		}
		else
		{
			anim.speed = speed;
		}

		while(true)
		{
			timer += Time.deltaTime;
			// stopTimer counts through both idle and moving phases, so the whole run lasts about
			// stopTime regardless of the pattern.
			stopTimer += Time.deltaTime;

			if(idling)
			{
				if(timer >= idleTime)
				{
					anim.speed = speed;
					idling = false;
					timer = 0;
					newSkitterPattern();
				}
			}
			else
			{
				if(timer >= skitterTime)
				{
					anim.speed = 0;
					idling = true;
					timer = 0;
				}
			}

			if(stopTimer >= stopTime)
			{
				anim.speed = 0;
				yield break;
			}

			yield return null;
		}
	}

	/// <summary>
	/// Gives speed 1 to 1.75, moving 1 to 2 seconds and idling 0.1 to 0.4 seconds. It runs at the
	/// start and whenever an idle ends, so each burst of movement gets fresh values.
	/// </summary>
	void newSkitterPattern()
	{
		speed = Random.Range(1f, 1.75f);
		skitterTime = Random.Range(1f, 2f);
		idleTime = Random.Range(0.1f, 0.4f);
	}
}
