/*
 * Draws the main menu with IMGUI: the top players list, a name field, a button that loads the
 * typed player's best score, and a Play button. Play registers or looks up the player in the
 * database and then loads scene 1. The chosen name and database id are kept in static fields, so
 * later scenes such as PlayerController and WinnerController can read them after the menu is
 * unloaded. Every database call goes through a DatabaseController on the same GameObject.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class MainMenuController : MonoBehaviour
{
	public ThePlayer p;
	[NonSerialized]
	public static string username = string.Empty;
	public GUISkin menuStyle;
	public GUIStyle customLabelStyle;
	public int randomNum;
	public int counter;
	public bool exists;
	public UnityScript.Lang.Array playerList;
	[NonSerialized]
	public static int playerid;
	public bool playerExists;
	public Font customFont;
	
	public MainMenuController()
	{
		playerList = new UnityScript.Lang.Array();
	}
	
	public virtual void Start()
	{
		exists = false;
		p = new ThePlayer();
		// Suffix for the fallback name used when Play is pressed with an empty name field; the int
		// Range excludes 999999.
		randomNum = UnityEngine.Random.Range(0, 999999);
	}
	
	public virtual void Update()
	{
	}
	
	/// <summary>
	/// OnGUI can run several times per frame, so ShowTopPlayers queries the database on each of
	/// those calls.
	/// </summary>
	public virtual void OnGUI()
	{
		object db = null;
		GUI.skin = menuStyle;
		GUI.skin.font = customFont;
		GUI.Label(new Rect((float)(Screen.width / 2 - 100), 10, 300, 100), "High Scores");
		ShowTopPlayers();
		GUI.Label(new Rect((float)(Screen.width / 2 - 230), 400, 150, 30), "Player Name: ");
		// Limits input to 15 characters. Assigning the result back on every call is how an IMGUI
		// text field keeps its value.
		username = GUI.TextField(new Rect((float)(Screen.width / 2 - 100), 400, 220, 30), username, 15);
		p.playername = username;
		GUI.Label(new Rect((float)(Screen.width / 2 - 230), 300, 400, 50), ("Player Name: " + p.playername + "                Highest Score: " + p.playerscore));
		if (GUI.Button(new Rect((float)(Screen.width / 2 - 350), Screen.height - 300, 200, 50), "Load High Score"))
		{
			ShowPlayerInfo();
		}
		if (GUI.Button(new Rect((float)(Screen.width / 2 + 50), Screen.height - 300, 200, 50), "Play Game"))
		{
			db = (DatabaseController)GetComponent(typeof(DatabaseController));
			if (p.playername == string.Empty)
			{
				p.playername = "player" + randomNum;
				username = "player" + randomNum;
			}
			// db is typed as object, so these database methods are resolved by name at run time
			// and their results unboxed.
			playerExists = RuntimeServices.UnboxBoolean(UnityRuntimeServices.Invoke(db, "CheckPlayerNameExists", new object[]
			{
				p.playername
			}, typeof(MonoBehaviour)));
			// A new name is inserted with score 0 and its returned id is kept; an existing name
			// reuses its stored id.
			if (!playerExists)
			{
				playerid = RuntimeServices.UnboxInt32(UnityRuntimeServices.Invoke(db, "InsertPlayerData", new object[]
				{
					p.playername,
					0
				}, typeof(MonoBehaviour)));
			}
			else
			{
				playerid = RuntimeServices.UnboxInt32(UnityRuntimeServices.Invoke(db, "GetPlayerId", new object[]
				{
					p.playername
				}, typeof(MonoBehaviour)));
			}
			Application.LoadLevel(1);
		}
	}
	
	public virtual void ShowTopPlayers()
	{
		UnityScript.Lang.Array array = ((DatabaseController)GetComponent(typeof(DatabaseController))).GetTopFivePlayers();
		// Rows start at y 70 and step down 25 pixels, so the third row sits at y 120.
		counter = 70;
		IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(array);
		while (enumerator.MoveNext())
		{
			object current = enumerator.Current;
			// Entries that are not already ThePlayer are converted before the cast.
			if (!(current is ThePlayer))
			{
				current = RuntimeServices.Coerce(current, typeof(ThePlayer));
			}
			ThePlayer thePlayer = (ThePlayer)current;
			GUI.Label(new Rect((float)(Screen.width / 2 - 150), (float)counter, 400, 30), thePlayer.playername + " \t\t\t\t\t\t\t" + thePlayer.playerscore);
			UnityRuntimeServices.Update(enumerator, thePlayer);
			counter += 25;
		}
	}
	
	public virtual void ShowPlayerInfo()
	{
		// Only updates the shown score; the label on the next OnGUI call displays it.
		p.playerscore = ((DatabaseController)GetComponent(typeof(DatabaseController))).GetPlayerInfo(p.playername);
	}
	
	public virtual void Main()
	{
	}
	
}
