// The start: builds the game's six scenes in code, as the scripts number them, and plays them
// from commands read on standard input, printing what the screen shows after each run.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;

public static class Play
{
	/// <summary>
	/// Begin must run first, since Engine.scenes is null until it sets it. Commands are then read
	/// one per line until standard input ends. Only run and unknown commands print anything.
	/// </summary>
	public static void Main()
	{
		Begin();
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			Console.Write(Command(line));
		}
	}

	// Loads the main menu.
	public static void Begin()
	{
		// Every later level change calls this function back, so each load builds fresh objects
		// rather than reusing the ones left from an earlier visit.
		Engine.scenes = Scene;
		// Level loads do not clear held keys, so this is where a restart forgets them.
		Engine.held.Clear();
		// This calls Engine.LoadLevel directly, so the menu is live before the first command
		// rather than at the end of a frame, as Application.LoadLevel would do.
		Engine.LoadLevel(0);
	}

	// type TEXT, click LABEL, hold KEY, release KEY or run N; a run returns the screen.
	public static string Command(string line)
	{
		// Only the first space splits, so "type high score" keeps "high score" as one argument.
		string[] words = line.Trim().Split(' ', 2);
		string argument = words.Length > 1 ? words[1] : "";
		switch (words[0])
		{
			case "type":
				// The engine clears typed and clicked right after the OnGUI of the next frame, so
				// each one reaches only that frame.
				Engine.typed = argument;
				return "";
			case "click":
				Engine.clicked = argument;
				return "";
			case "hold":
				// held is a set, so holding a key twice needs only one release. An unknown key
				// name makes Enum.Parse throw.
				Engine.held.Add(Key(argument));
				return "";
			case "release":
				Engine.held.Remove(Key(argument));
				return "";
			case "run":
				// A count of zero or less runs no frames but still prints the screen. A count that
				// is not an integer makes int.Parse throw.
				for (int i = int.Parse(argument); i > 0; i--)
				{
					Engine.RunFrame();
				}
				return Screen();
			default:
				return "commands: type TEXT, click LABEL, hold KEY, release KEY, run N\n";
		}
	}

	/// <summary>
	/// Arrow keys can be named short: "Left" becomes LeftArrow, while "Space" or "S" pass through
	/// unchanged. Matching is case-sensitive.
	/// </summary>
	static KeyCode Key(string name) => Enum.Parse<KeyCode>(name is "Left" or "Right" or "Up" or "Down" ? name + "Arrow" : name);

	static string Screen()
	{
		// The screen lists the last OnGUI output, then each live object's tag and position, adding
		// its material name and colour where it has a renderer.
		StringBuilder screen = new StringBuilder("level " + Application.loadedLevel + "\n");
		Engine.drawn.ForEach(d => screen.Append(d + "\n"));
		foreach (GameObject g in Engine.live)
		{
			Renderer r = g.renderer;
			screen.Append(g.tag + " " + g.transform.position + (r != null ? " " + r.material.name + " " + r.material.color : "") + "\n");
		}
		return screen.ToString();
	}

	// 0 main menu, 1 level 1, 2 level 2, 3 game over, 4 winner, 5 level 3.
	static List<GameObject> Scene(int index)
	{
		List<GameObject> scene = new List<GameObject>();
		// Add both creates an object and puts it in the list that becomes Engine.live.
		GameObject Add(string tag, float x, float y, float z)
		{
			GameObject g = new GameObject(tag);
			g.transform.position = new Vector3(x, y, z);
			scene.Add(g);
			return g;
		}
		switch (index)
		{
			case 0:
				GameObject menu = Add("Untagged", 0, 0, 0);
				menu.AddComponent<MainMenuController>();
				menu.AddComponent<DatabaseController>();
				GameObject sphere = Add("Untagged", 0, 0, 5);
				sphere.AddComponent<Rigidbody>();
				sphere.AddComponent<MenuSphere>();
				break;
			case 3:
				GameObject gameover = Add("Untagged", 0, 0, 0);
				gameover.AddComponent<GameoverController>();
				gameover.AddComponent<DatabaseController>();
				break;
			case 4:
				GameObject winner = Add("Untagged", 0, 0, 0);
				winner.AddComponent<WinnerController>();
				winner.AddComponent<DatabaseController>();
				break;
			// Indexes 1, 2 and 5, and any other number not matched above, all get the same playing
			// field.
			default:
				GameObject camera = Add("MainCamera", 0, 0, -10);
				camera.AddComponent<Camera>();
				EnemyGenerator enemies = camera.AddComponent<EnemyGenerator>();
				PowerupGenerator powerups = camera.AddComponent<PowerupGenerator>();
				// With the camera's default orthographic size of 10 at y 0, the view spans y -10
				// to 10, so the ship starts 1.5 units above the bottom edge.
				GameObject ship = Add("player", 0, -8.5f, 5);
				PlayerController player = ship.AddComponent<PlayerController>();
				ship.AddComponent<DatabaseController>();
				ship.AddComponent<Collider>();
				player.playerspeed = 10;
				player.laser = Prefab<LaserController>("laser");
				// The wings are separate objects with renderers but no colliders. They take part
				// in visibility checks but never in triggers, and nothing here ties their
				// positions to the ship.
				Add("wingrightbottom", 0.6f, -8.5f, 5).AddComponent<Renderer>();
				Add("wingleftbottom", -0.6f, -8.5f, 5).AddComponent<Renderer>();
				// The next line reaches the controller on the prefab itself. Instantiate copies
				// components memberwise, so every enemy copy shares this same array of three
				// materials.
				enemies.smallEnemy = Prefab<EnemyController>("smallenemy");
				((EnemyController)enemies.smallEnemy.GetComponent(typeof(EnemyController))).myMaterials = Enumerable.Range(0, 3).Select(i => new Material { name = "material" + i }).ToArray();
				enemies.smallerEnemy = Prefab<EnemyController>("smallerenemy");
				powerups.powerup = Prefab<PowerupController>("powerup");
				break;
		}
		return scene;
	}

	// A prefab stays out of the scene until Instantiate copies it.
	static Rigidbody Prefab<T>(string tag) where T : MonoBehaviour, new()
	{
		// Components go in the order Transform, T, Collider, Renderer, Rigidbody. The Rigidbody is
		// returned because the generator fields take one, and Instantiate on it returns the copy's
		// Rigidbody.
		GameObject g = new GameObject(tag);
		g.AddComponent<T>();
		g.AddComponent<Collider>();
		g.AddComponent<Renderer>();
		return g.AddComponent<Rigidbody>();
	}
}
