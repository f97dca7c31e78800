/*
 * Moves a laser upward each frame. When it hits anything not tagged player, laser or powerup, it
 * destroys both itself and the object it hit, and scores a point for enemies.
 */
using System;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class LaserController : MonoBehaviour
{
	public virtual void Start()
	{
	}
	
	public virtual void Update()
	{
		// Moves 25 units per second along the object's own up axis, independent of frame rate.
		transform.Translate(Vector3.up * 25 * UnityEngine.Time.deltaTime);
	}
	
	public virtual void OnTriggerEnter(Collider otherObject)
	{
		if (otherObject.gameObject.tag != "player" && otherObject.gameObject.tag != "laser" && otherObject.gameObject.tag != "powerup")
		{
			PlayerController playerController = null;
			playerController = (PlayerController)GameObject.FindGameObjectWithTag("player").GetComponent(typeof(PlayerController));
			// Destroy takes effect at the end of the frame, so the rest of this handler still
			// runs.
			Destroy(gameObject);
			// A large enemy splits into two smaller ones at its position truncated to ints.
			if (otherObject.gameObject.tag == "smallenemy")
			{
				EnemyGenerator enemyGenerator = null;
				enemyGenerator = (EnemyGenerator)Camera.main.GetComponent(typeof(EnemyGenerator));
				enemyGenerator.generateSmallerEnemy((int)otherObject.gameObject.transform.position.x, (int)otherObject.gameObject.transform.position.y);
				playerController.IncrementScore();
			}
			if (otherObject.gameObject.tag == "smallerenemy")
			{
				playerController.IncrementScore();
			}
			Destroy(otherObject.gameObject);
		}
	}
	
	/// <summary>
	/// Removes lasers once no camera renders them.
	/// </summary>
	public virtual void OnBecameInvisible()
	{
		Destroy(gameObject);
	}
	
	public virtual void Main()
	{
	}
	
}
