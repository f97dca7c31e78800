/*
 * When started, writes the final score to the highscores row of MainMenuController.playerid, then
 * resets score to 0 and life to 100. A DatabaseController must be on the same GameObject.
 */
using UnityEngine;

[System.Serializable] public class GameoverController : MonoBehaviour {
	public GUISkin style;
	public virtual void Start ()  {
		int score =  PlayerController.score;
		int id =  MainMenuController.playerid;
		DatabaseController db = (DatabaseController) GetComponent(typeof(DatabaseController));
		// The write must come before the reset, which would otherwise save 0.
		db.UpdatePlayerData(id, score);
		PlayerController.score = 0;
		PlayerController.life = 100;
    }

	public virtual void OnGUI ()  {
		GUI.skin = style;
		GUI.Label(new Rect((Screen.width / 2 - 205), (Screen.height / 2 - 300), 500, 100), "Game Over");
		if(GUI.Button(new Rect((Screen.width / 2 - 150), (Screen.height / 2 + 300), 300, 50), "Try Again")) {
			Application.LoadLevel(1);
		}
    }

	virtual public void Main ()  {
	}
}
