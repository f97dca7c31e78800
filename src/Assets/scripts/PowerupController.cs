/*
 * Makes a powerup fall straight down at speedy world units per second and keeps it inside the
 * player's horizontal screen bounds. It is destroyed when it touches the player or leaves view.
 * The healing itself is applied by PlayerController's trigger handler.
 */
using System;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class PowerupController : MonoBehaviour
{
	public int speedy;
	
	public virtual void Start()
	{
		speedy = 3;
	}
	
	public virtual void Update()
	{
		PlayerController playerController = null;
		// Looks up the player every frame to read the current bounds.
		playerController = (PlayerController)GameObject.FindGameObjectWithTag("player").GetComponent(typeof(PlayerController));
		if (transform.position.x < playerController.leftmost + 0.6f)
		{
			float minX = playerController.leftmost + 0.6f;
			Vector3 position = transform.position;
			position.x = minX;
			transform.position = position;
		}
		if (transform.position.x > playerController.rightmost - 0.6f)
		{
			float maxX = playerController.rightmost - 0.6f;
			Vector3 position = transform.position;
			position.x = maxX;
			transform.position = position;
		}
		// Space.World makes it fall down the screen whatever the powerup's rotation.
		transform.Translate(Vector3.down * speedy * Time.deltaTime, Space.World);
	}
	
	public virtual void OnTriggerEnter(Collider otherObject)
	{
		if (otherObject.gameObject.tag == "player")
		{
			Destroy(gameObject);
		}
	}
	
	public virtual void OnBecameInvisible()
	{
		Destroy(gameObject);
	}
	
	public virtual void Main()
	{
	}
	
}
