/*
 * Moves an enemy straight down at a speed that depends on the loaded level and keeps it inside the
 * horizontal bounds taken from the object tagged player. Enemies tagged smallenemy change material
 * by height, and passing the bottom edge subtracts from PlayerController.life. Touching the player
 * destroys the enemy without any damage.
 */
using UnityEngine;

[System.Serializable] public class EnemyController : MonoBehaviour {
	public int speedy;
	public Material[] myMaterials;
	public bool gone;
	public virtual void Start ()  {
		gone = true;
		// Integer Random.Range excludes its upper bound, so speeds are 1–2, 3–5 or 6–8. Any other
		// level leaves speedy at 0, and the enemy never moves.
		if(Application.loadedLevel == 1) {
			speedy = ((int) Random.Range(1, 3));
		} else if(Application.loadedLevel == 2) {
			speedy = ((int) Random.Range(3, 6));
		} else if(Application.loadedLevel == 5) {
			speedy = ((int) Random.Range(6, 9));
		}
    }

	public virtual void Update ()  {
		PlayerController player = null;
		player = ((PlayerController) GameObject.FindGameObjectWithTag("player").GetComponent(typeof(PlayerController)));
		if(transform.position.x < player.leftmost + 0.6f) {
			Vector3 leftPos = transform.position;
			leftPos.x = player.leftmost + 0.6f;
			transform.position = leftPos;
		}
		if(transform.position.x > player.rightmost - 0.6f) {
			Vector3 rightPos = transform.position;
			rightPos.x = player.rightmost - 0.6f;
			transform.position = rightPos;
		}
		if(gameObject.tag == "smallenemy") {
			// With topmost 10, y in (6,10) uses material 0, y in (3,6) uses material 2, and y
			// below 3 uses material 1. A y of exactly 6 or 3 keeps the current material.
			if(transform.position.y < (float) player.topmost && transform.position.y > player.topmost * 0.6f) {
				renderer.material = myMaterials[0];
			} else if(transform.position.y < player.topmost * 0.6f && transform.position.y > player.topmost * 0.3f) {
				renderer.material = myMaterials[2];
			} else if(transform.position.y < player.topmost * 0.3f) {
				renderer.material = myMaterials[1];
			}
		}
		transform.Translate(Vector3.down * (float) speedy * Time.deltaTime);
		int bm =  player.bottommost;
		// Only the two listed tags cost life, and any other tag is destroyed without damage.
		if(transform.position.y < (float) bm) {
			if(gameObject.tag == "smallenemy") PlayerController.life -= 10;
			if(gameObject.tag == "smallerenemy") PlayerController.life -= 5;
			Object.Destroy(gameObject, 0.0f);
		}
    }

	public virtual void OnTriggerEnter ( Collider otherObject  )  {
		if(otherObject.gameObject.tag == "player") Object.Destroy(gameObject, 0.0f);
	}
	virtual public void Main ()  {
	}
}
