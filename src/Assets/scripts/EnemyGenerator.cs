/*
 * Spawns enemy rigidbodies at random x positions along the top of the view, at a rate set by the
 * loaded scene index, and splits a destroyed enemy into two smaller ones on request. Spawn bounds
 * come from the leftmost, rightmost and topmost values that PlayerController recomputes every
 * frame, so each spawn reads them live. LaserController reaches generateSmallerEnemy through the
 * main camera, so this component must sit on that camera.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class EnemyGenerator : MonoBehaviour
{
	public Rigidbody smallEnemy;
	public Rigidbody smallerEnemy;
	public bool valid;
	public int x;
	public int y;
	public Rigidbody g;
	/// <summary>
	/// Picks one spawn coroutine by scene index: 1, 2 and 5 map to the three spawners, and any
	/// other scene spawns nothing. Each spawner loops forever, so the yield never returns.
	/// </summary>
	public virtual IEnumerator Start()
	{
		if (Application.loadedLevel == 1)
		{
			yield return StartCoroutine(generateEnemy_level1());
		}
		else if (Application.loadedLevel == 2)
		{
			yield return StartCoroutine(generateEnemy_level2());
		}
		else if (Application.loadedLevel == 5)
		{
			yield return StartCoroutine(generateEnemy_level3());
		}
	}
	
	public virtual void Update()
	{
		valid = true;
	}
	
	/// <summary>
	/// The player lookup happens once, before any spawn. The 20-count loop sits inside while(true),
	/// so spawning never stops; the count only groups spawns, one every 4 seconds.
	/// </summary>
	public virtual IEnumerator generateEnemy_level1()
	{
		PlayerController playerController = null;
		playerController = (PlayerController)GameObject.FindGameObjectWithTag("player").GetComponent(typeof(PlayerController));
		while (true)
		{
			for (int i = 0; i < 20; i++)
			{
				// Random.Range with int arguments excludes the upper bound, so with leftmost -8
				// and rightmost 8 the x falls in -8..7.
				int randomx = UnityEngine.Random.Range(playerController.leftmost, playerController.rightmost);
				Instantiate(smallEnemy, new Vector3((float)randomx, (float)playerController.topmost, (float)5), Quaternion.identity);
				yield return new UnityEngine.WaitForSeconds(4);
			}
		}
	}
	
	/// <summary>
	/// Same pattern as level 1, with one spawn every 3 seconds.
	/// </summary>
	public virtual IEnumerator generateEnemy_level2()
	{
		PlayerController playerController = null;
		playerController = (PlayerController)GameObject.FindGameObjectWithTag("player").GetComponent(typeof(PlayerController));
		while (true)
		{
			for (int i = 0; i < 40; i++)
			{
				int randomx = UnityEngine.Random.Range(playerController.leftmost, playerController.rightmost);
				Instantiate(smallEnemy, new Vector3((float)randomx, (float)playerController.topmost, (float)5), Quaternion.identity);
				yield return new UnityEngine.WaitForSeconds(3);
			}
		}
	}
	
	/// <summary>
	/// Same pattern again, with one spawn every 2 seconds.
	/// </summary>
	public virtual IEnumerator generateEnemy_level3()
	{
		PlayerController playerController = null;
		playerController = (PlayerController)GameObject.FindGameObjectWithTag("player").GetComponent(typeof(PlayerController));
		while (true)
		{
			for (int i = 0; i < 60; i++)
			{
				int randomx = UnityEngine.Random.Range(playerController.leftmost, playerController.rightmost);
				Instantiate(smallEnemy, new Vector3((float)randomx, (float)playerController.topmost, (float)5), Quaternion.identity);
				yield return new UnityEngine.WaitForSeconds(2);
			}
		}
	}
	
	/// <summary>
	/// Places two smaller enemies one and two units to the right of the given point at z 5, so posx
	/// 3 gives x 4 and 5. g ends up holding the second instance.
	/// </summary>
	public virtual void generateSmallerEnemy(int posx, int posy)
	{
		for (int p = 0; p < 2; p++)
		{
			g = (Rigidbody)Instantiate(smallerEnemy, new Vector3((float)(posx + (p + 1)), (float)posy, (float)5), Quaternion.identity);
			x = UnityEngine.Random.Range(2, 6);
		}
	}
	
	public virtual void Main()
	{
	}
	
}
