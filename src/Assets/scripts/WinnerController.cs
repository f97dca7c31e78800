/*
 * When this scene starts, stores the run's score against the player id chosen in the menu. It then
 * resets the static score and life for the next run and offers a button back to scene 0.
 */
using System;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class WinnerController : MonoBehaviour
{
	public GUISkin style;
	
	public virtual void Start()
	{
		int score = PlayerController.score;
		int playerid = MainMenuController.playerid;
		((DatabaseController)GetComponent(typeof(DatabaseController))).UpdatePlayerData(playerid, score);
		// The reset comes after the score has been copied, because these statics persist into the
		// next game.
		PlayerController.score = 0;
		PlayerController.life = 100;
	}
	
	public virtual void OnGUI()
	{
		GUI.skin = style;
		GUI.Label(new Rect((float)(Screen.width / 2 - 140), (float)(Screen.height / 2 - 300), 500, 100), "Winner");
		if (GUI.Button(new Rect((float)(Screen.width / 2 - 150), (float)(Screen.height / 2 + 300), 300, 50), "Play Again"))
		{
			Application.LoadLevel(0);
		}
	}
	
	public virtual void Main()
	{
	}
	
}
