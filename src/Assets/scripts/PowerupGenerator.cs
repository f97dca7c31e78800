/*
 * Drops a powerup at a random x along the top edge every 10 seconds, without end, using the bounds
 * PlayerController computes. The 15-count loop repeats inside while(true).
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class PowerupGenerator : MonoBehaviour
{
	public Rigidbody powerup;
	public bool valid;
	public virtual IEnumerator Start()
	{
		yield return StartCoroutine(generatePowerup());
	}
	
	public virtual void Update()
	{
		valid = true;
	}
	
	public virtual IEnumerator generatePowerup()
	{
		PlayerController playerController = null;
		playerController = (PlayerController)GameObject.FindGameObjectWithTag("player").GetComponent(typeof(PlayerController));
		while (true)
		{
			for (int i = 0; i < 15; i++)
			{
				// The upper bound is excluded, as in the enemy spawner.
				int randomx = UnityEngine.Random.Range(playerController.leftmost, playerController.rightmost);
				Instantiate(powerup, new Vector3((float)randomx, (float)playerController.topmost, (float)5), Quaternion.identity);
				yield return new UnityEngine.WaitForSeconds(10);
			}
		}
	}
	
	public virtual void Main()
	{
	}
	
}
