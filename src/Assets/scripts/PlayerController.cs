/*
 * Drives the player: keeps it inside the camera view, fires lasers, saves or loads a game through
 * DatabaseController, tracks life and score, changes scenes when thresholds are crossed, and draws
 * the life and score labels. Score, life, the loaded save and the isLoaded flag are static, so
 * they carry across scene loads. Loading a game fills them and reloads the saved scene, and the
 * new instance's Start then applies the stored position. The screen bounds computed here each
 * frame are also read by the enemy and powerup scripts to place spawns and clamp powerups.
 */
using System;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class PlayerController : MonoBehaviour
{
	public int playerspeed;
	/// <summary>
	/// The four edge fields are world-space screen edges, truncated to ints and refreshed each
	/// Update; they hold their inspector values until the first Update runs.
	/// </summary>
	public int leftmost;
	public int rightmost;
	public int topmost;
	public int bottommost;
	public Rigidbody laser;
	[NonSerialized]
	public static int score;
	[NonSerialized]
	public static int life = 100;
	public int currentId;
	public bool savedGameExists;
	[NonSerialized]
	public static LoadGame lgame;
	public GUISkin customSkin1;
	public GUISkin customSkin2;
	/// <summary>
	/// Set by the L key just before the saved scene loads, and cleared by the next Start once it
	/// has applied lgame's position.
	/// </summary>
	[NonSerialized]
	public static bool isLoaded;
	
	public virtual void Start()
	{
		// Copies the id chosen in the main menu, which keys saved games.
		currentId = MainMenuController.playerid;
		if (isLoaded)
		{
			// Vector3 is a struct, so each axis is changed on a copy and then written back.
			Vector3 loadedX = transform.position;
			loadedX.x = (float)lgame.posx;
			transform.position = loadedX;
			Vector3 loadedY = transform.position;
			loadedY.y = (float)lgame.posy;
			transform.position = loadedY;
			isLoaded = false;
		}
	}
	
	public virtual void Update()
	{
		// GetKey is true on every frame the key is held, so holding Space spawns one laser per
		// frame.
		if (Input.GetKey(KeyCode.Space))
		{
			Instantiate(laser, transform.position, transform.rotation);
		}
		if (Input.GetKey(KeyCode.Escape))
		{
			Application.LoadLevel(0);
		}
		if (Input.GetKey(KeyCode.S))
		{
			// Saving inserts a row for a player id that has no save yet and updates the row
			// otherwise, storing score, scene index, life and position.
			savedGameExists = ((DatabaseController)GetComponent(typeof(DatabaseController))).CheckPlayerIdExistsSavedGame(currentId);
			if (!savedGameExists)
			{
				((DatabaseController)GetComponent(typeof(DatabaseController))).SaveGame(currentId, score, Application.loadedLevel, life, transform.position.x, (double)transform.position.y);
			}
			else
			{
				((DatabaseController)GetComponent(typeof(DatabaseController))).UpdateSavedGame(currentId, score, Application.loadedLevel, life, transform.position.x, (double)transform.position.y);
			}
			// The load happens after this frame, so the resets below still run. They are needed
			// because the statics outlive the scene.
			Application.LoadLevel(0);
			score = 0;
			life = 100;
		}
		if (Input.GetKey(KeyCode.L))
		{
			savedGameExists = ((DatabaseController)GetComponent(typeof(DatabaseController))).CheckPlayerIdExistsSavedGame(currentId);
			if (savedGameExists)
			{
				// The statics are filled before the scene loads, so the next PlayerController
				// starts with the saved score and life, and isLoaded tells it to move to the saved
				// position.
				lgame = ((DatabaseController)GetComponent(typeof(DatabaseController))).LoadTheGame(currentId);
				isLoaded = true;
				currentId = lgame.playerid;
				score = lgame.playerscore;
				life = lgame.playerlife;
				Application.LoadLevel(lgame.gamelevel);
			}
		}
		// Casting to int truncates toward zero, so an edge at -8.7 becomes -8 and the usable area
		// shrinks slightly.
		leftmost = (int)Camera.main.ScreenToWorldPoint(new Vector3(0, 0, 0)).x;
		rightmost = (int)Camera.main.ScreenToWorldPoint(new Vector3((float)Screen.width, 0, 0)).x;
		topmost = (int)Camera.main.ScreenToWorldPoint(new Vector3(0, (float)Screen.height, 0)).y;
		bottommost = (int)Camera.main.ScreenToWorldPoint(new Vector3(0, 0, 0)).y;
		// Clamps keep the player 0.6 units inside the horizontal edges and 0.7 inside the vertical
		// ones; with leftmost -8 the minimum x is -7.4. Clamping runs before this frame's
		// movement, so the player can sit up to one step outside until the next Update.
		if (transform.position.x < leftmost + 0.6f)
		{
			float minX = leftmost + 0.6f;
			Vector3 position = transform.position;
			position.x = minX;
			transform.position = position;
		}
		if (transform.position.x > rightmost - 0.6f)
		{
			float maxX = rightmost - 0.6f;
			Vector3 position = transform.position;
			position.x = maxX;
			transform.position = position;
		}
		if (transform.position.y < bottommost + 0.7f)
		{
			float minY = bottommost + 0.7f;
			Vector3 position = transform.position;
			position.y = minY;
			transform.position = position;
		}
		if (transform.position.y > topmost - 0.7f)
		{
			float maxY = topmost - 0.7f;
			Vector3 position = transform.position;
			position.y = maxY;
			transform.position = position;
		}
		// Axis values range from -1 to 1, so full input moves playerspeed units per second on each
		// axis.
		transform.Translate(Vector3.up * playerspeed * UnityEngine.Input.GetAxis("Vertical") * UnityEngine.Time.deltaTime);
		transform.Translate(Vector3.right * playerspeed * UnityEngine.Input.GetAxis("Horizontal") * UnityEngine.Time.deltaTime);
		// Life at or below zero loads scene 3. Score above 19 in scene 1 loads scene 2, above 49
		// in scene 2 loads scene 5, and above 99 in any scene loads scene 4.
		if (life <= 0)
		{
			Application.LoadLevel(3);
		}
		if (score > 19 && Application.loadedLevel == 1)
		{
			Application.LoadLevel(2);
		}
		if (score > 49 && Application.loadedLevel == 2)
		{
			Application.LoadLevel(5);
		}
		if (score > 99)
		{
			Application.LoadLevel(4);
		}
	}
	
	/// <summary>
	/// Large enemies cost 10 life and smaller ones 5. Each hit toggles both lower wings between
	/// magenta and yellow, based on the right wing's current color; any color other than magenta
	/// becomes magenta.
	/// </summary>
	public virtual void OnTriggerEnter(Collider otherObject)
	{
		if (otherObject.gameObject.tag == "smallenemy")
		{
			life -= 10;
			if (GameObject.FindGameObjectWithTag("wingrightbottom").renderer.material.color == Color.magenta)
			{
				GameObject.FindGameObjectWithTag("wingrightbottom").renderer.material.color = Color.yellow;
				GameObject.FindGameObjectWithTag("wingleftbottom").renderer.material.color = Color.yellow;
			}
			else
			{
				GameObject.FindGameObjectWithTag("wingrightbottom").renderer.material.color = Color.magenta;
				GameObject.FindGameObjectWithTag("wingleftbottom").renderer.material.color = Color.magenta;
			}
		}
		if (otherObject.gameObject.tag == "smallerenemy")
		{
			life -= 5;
			if (GameObject.FindGameObjectWithTag("wingrightbottom").renderer.material.color == Color.magenta)
			{
				GameObject.FindGameObjectWithTag("wingrightbottom").renderer.material.color = Color.yellow;
				GameObject.FindGameObjectWithTag("wingleftbottom").renderer.material.color = Color.yellow;
			}
			else
			{
				GameObject.FindGameObjectWithTag("wingrightbottom").renderer.material.color = Color.magenta;
				GameObject.FindGameObjectWithTag("wingleftbottom").renderer.material.color = Color.magenta;
			}
		}
		// Powerups add 10 only while life is below 100, so 95 becomes 105.
		if (otherObject.gameObject.tag == "powerup" && life < 100)
		{
			life += 10;
		}
	}
	
	public virtual void IncrementScore()
	{
		score++;
	}
	
	public virtual void DecreaseHealth()
	{
		life -= 10;
	}
	
	/// <summary>
	/// The skin is set only for scenes 1 and 2; other scenes keep whichever GUI.skin was last
	/// assigned.
	/// </summary>
	public virtual void OnGUI()
	{
		if (Application.loadedLevel == 1)
		{
			GUI.skin = customSkin1;
		}
		if (Application.loadedLevel == 2)
		{
			GUI.skin = customSkin2;
		}
		GUI.Label(new Rect(0, 10, 200, 150), ("Life: " + life + "%"));
		GUI.Label(new Rect(0, 30, 200, 150), ("Score: " + score));
	}
	
	public virtual void Main()
	{
	}
	
}
