/*
 * Tests steer the game only through Play.Command and read back the text screen it returns, where
 * the first line names the level ("level 0" is the menu) and later lines start with a tag such as
 * "label:", "field:" or an object name with its position. Score, life, player id and user name are
 * static fields shared by every test, and all tests write to one database, so test parallelization
 * is switched off. The constructor resets this state before each fact, and Name() keeps each
 * test's rows apart from earlier ones.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts at the main menu that play/ builds and drives it as a player does, against the real database.
public class JobTests
{
	/// <summary>
	/// Rows written here stay in the database across tests and runs, so tests use fresh names
	/// rather than relying on an empty table.
	/// </summary>
	static readonly DatabaseController db = new DatabaseController();

	public JobTests()
	{
		// xUnit builds a new instance for each fact, so this runs before every test; score and
		// life are static and would otherwise carry over from the previous test.
		Play.Begin();
		PlayerController.score = 0;
		PlayerController.life = 100;
	}

	/// <summary>
	/// "t" plus 12 hex digits of a GUID gives 13 characters, which fits the 15-character name
	/// field.
	/// </summary>
	static string Name() => "t" + Guid.NewGuid().ToString("N").Substring(0, 12);

	// Plays the commands in order and returns the last one's screen.
	static string Run(params string[] commands) => commands.Aggregate("", (screen, command) => Play.Command(command));

	/// <summary>
	/// Types the name, clicks Play Game and steps one frame; tests expect the returned screen to
	/// start with "level 1".
	/// </summary>
	static string PlayAs(string name) => Run("type " + name, "click Play Game", "run 1");

	/// <summary>
	/// The trailing space makes the tag match only as the whole first word of a line.
	/// </summary>
	static int Count(string screen, string tag) => screen.Split('\n').Count(line => line.StartsWith(tag + " "));

	static Rigidbody Spawn(Func<EnemyGenerator, Rigidbody> prefab, float x, float y)
	{
		// The prefab comes from the EnemyGenerator on the main camera; z is 5, the same depth the
		// screen shows for the ship.
		EnemyGenerator generator = (EnemyGenerator)Camera.main.GetComponent(typeof(EnemyGenerator));
		return (Rigidbody)UnityEngine.Object.Instantiate(prefab(generator), new Vector3(x, y, 5), Quaternion.identity);
	}

	[Fact]
	public void MenuListsTheFiveBestPlayersBestFirst()
	{
		// The score grows with each run, so this pair ranks above the rows earlier runs stored.
		int best = 1000000000 + (int)(DateTime.UtcNow - new DateTime(2026, 1, 1)).TotalSeconds;
		string first = Name(), second = Name();
		db.InsertPlayerData(second, best - 1);
		db.InsertPlayerData(first, best);
		string[] labels = Run("run 1").Split('\n');
		// Rows are the labels between the High Scores header and the name label; the menu lists at
		// most five.
		string[] rows = labels.SkipWhile(l => l != "label: High Scores").Skip(1).TakeWhile(l => l != "label: Player Name: ").ToArray();
		Assert.InRange(rows.Length, 2, 5);
		Assert.StartsWith("label: " + first + " ", rows[0]);
		Assert.StartsWith("label: " + second + " ", rows[1]);
	}

	[Fact]
	public void LoadHighScoreShowsTheStoredScoreOfTheTypedName()
	{
		string name = Name(), stranger = Name();
		db.InsertPlayerData(name, 42);
		Assert.Contains("Player Name: " + name + "                Highest Score: 42", Run("type " + name, "click Load High Score", "run 2"));
		// A name that was never stored shows a score of 0.
		Assert.Contains("Player Name: " + stranger + "                Highest Score: 0", Run("type " + stranger, "click Load High Score", "run 2"));
	}

	[Fact]
	public void PlayGameStoresANewNameAndGivesAStoredNameItsIdBack()
	{
		string name = Name();
		Assert.StartsWith("level 1", PlayAs(name));
		int id = MainMenuController.playerid;
		Assert.True(db.CheckPlayerIdExists(id));
		Assert.Equal((id, 0), (db.GetPlayerId(name), db.GetPlayerInfo(name)));
		// Escape returns to the menu, and playing as another name moves the menu's id away before
		// the first name comes back.
		Run("hold Escape", "run 1", "release Escape");
		PlayAs(Name());
		Run("hold Escape", "run 1", "release Escape");
		Assert.StartsWith("level 1", PlayAs(name));
		Assert.Equal(id, MainMenuController.playerid);
	}

	[Fact]
	public void AnEmptyNameBecomesPlayerAndANumber()
	{
		PlayAs("");
		Assert.Matches("^player[0-9]+$", MainMenuController.username);
		Assert.Equal(MainMenuController.playerid, db.GetPlayerId(MainMenuController.username));
	}

	[Fact]
	public void TheNameFieldTakesFifteenCharacters()
	{
		// 26 letters are typed and the field keeps only the first 15.
		Assert.Contains("field: abcdefghijklmno\n", Run("type abcdefghijklmnopqrstuvwxyz", "run 1"));
	}

	[Fact]
	public void MenuSphereDriftsRightUnderASteadyForce()
	{
		GameObject sphere = Engine.live.Single(g => g.GetComponent(typeof(MenuSphere)) != null);
		Run("run 50");
		float first = sphere.transform.position.x;
		Run("run 50");
		// Under a steady force from rest the distance grows with the square of time: one unit
		// after 50 frames, four after 100, so the second 50 frames cover three units, more than
		// twice the first.
		Assert.True(first > 0 && sphere.transform.position.x - first > 2 * first);
	}

	[Fact]
	public void ArrowsMoveTheShipWhichStaysInsideTheScreen()
	{
		PlayAs(Name());
		string screen = Run("hold Right", "hold Up", "run 150");
		// After 150 frames the ship stops at x 12.60 and y 9.50, the screen's edges.
		Assert.Contains("player (12.60, 9.50, 5.00)", screen);
		Assert.Contains("label: Life: 100%\nlabel: Score: 0\n", screen);
	}

	[Fact]
	public void LaserSplitsASmallEnemyScoresAndGoesWhenItLeavesTheScreen()
	{
		PlayAs(Name());
		// The laser meets the small enemy falling from above, which scores 1 and leaves two
		// smaller enemies.
		string screen = Run("hold Space", "run 25");
		Assert.Contains("label: Score: 1", screen);
		Assert.Equal((0, 2), (Count(screen, "smallenemy"), Count(screen, "smallerenemy")));
		Assert.Equal(0, Count(Run("release Space", "run 50"), "laser"));
	}

	[Fact]
	public void LaserThatHitsASmallerEnemyScoresWithoutSplitting()
	{
		PlayAs(Name());
		// Placed above the ship, so the laser reaches it within 10 frames.
		Spawn(g => g.smallerEnemy, 0, -4);
		string screen = Run("hold Space", "run 10");
		Assert.Contains("label: Score: 1", screen);
		Assert.Equal(0, Count(screen, "smallerenemy"));
	}

	[Fact]
	public void EnemyThatHitsTheShipCostsLifeAndFlipsTheWings()
	{
		PlayAs(Name());
		// After 399 frames the first enemy has reached the ship.
		string screen = Run("run 399");
		Assert.Contains("label: Life: 90%", screen);
		Assert.Contains("wingleftbottom (-0.60, -8.50, 5.00)  " + Color.magenta, screen);
	}

	[Fact]
	public void EnemiesThatReachTheBottomCostLifeAndSmallOnesChangeMaterialAsTheyFall()
	{
		PlayAs(Name());
		Spawn(g => g.smallEnemy, 10, -9.95f);
		Spawn(g => g.smallerEnemy, -10, -9.95f);
		// Both enemies start just above the bottom; together they take 15 life.
		Assert.Contains("label: Life: 85%", Run("run 5"));
		Rigidbody enemy = Spawn(g => g.smallEnemy, 5, 9);
		// The material is read at heights 9, 4 and 1 and changes with the band the enemy is in.
		string[] materials = new[] { 9f, 4f, 1f }.Select(y =>
		{
			enemy.transform.position = new Vector3(5, y, 5);
			Run("run 1");
			return enemy.renderer.material.name;
		}).ToArray();
		Assert.Equal(new[] { "material0", "material2", "material1" }, materials);
	}

	[Fact]
	public void CaughtPowerupGivesTenLifeBelowAHundredAndOneFallsEveryTenSeconds()
	{
		PlayAs(Name());
		// At full life a caught powerup leaves life at 100.
		Assert.Contains("label: Life: 100%", Run("run 150"));
		Play.Begin();
		PlayAs(Name());
		PlayerController.life = 50;
		string screen = Run("run 150");
		Assert.Contains("label: Life: 60%", screen);
		Assert.Equal(0, Count(screen, "powerup"));
		// The next powerup falls within 360 more frames.
		Assert.Equal(1, Count(Run("run 360"), "powerup"));
	}

	[Fact]
	public void SaveStoresTheGameOrUpdatesItAndGoesBackToTheMenu()
	{
		PlayAs(Name());
		PlayerController.score = 7;
		Assert.StartsWith("level 0", Run("hold Right", "run 10", "release Right", "hold S", "run 1"));
		LoadGame saved = db.LoadTheGame(MainMenuController.playerid);
		// The save holds level 1, score 7, life 100 and the ship's position after 10 frames held
		// right.
		Assert.Equal((1, 7, 100, 2.0, -8.5), (saved.gamelevel, saved.playerscore, saved.playerlife, Math.Round(saved.posx, 3), saved.posy));
		Assert.Equal((0, 100), (PlayerController.score, PlayerController.life));
		// Saving again with score 0 changes the stored score, so the same player's save is
		// updated.
		Run("release S", "click Play Game", "run 1", "hold S", "run 1", "release S");
		Assert.Equal(0, db.LoadTheGame(MainMenuController.playerid).playerscore);
	}

	[Fact]
	public void LoadRestoresTheSavedLevelScoreLifeAndPosition()
	{
		PlayAs(Name());
		PlayerController.score = 25;
		Run("run 1", "hold Right", "run 10", "release Right");
		PlayerController.life = 70;
		Run("hold S", "run 1", "release S", "click Play Game", "run 1");
		// Score 25 gives level 2 once the save is loaded.
		string screen = Run("hold L", "run 1", "release L", "run 1");
		Assert.StartsWith("level 2", screen);
		Assert.Contains("label: Life: 70%\nlabel: Score: 25\n", screen);
		Assert.Contains("player (2.00, -8.50, 5.00)", screen);
	}

	[Fact]
	public void LoadWithNoSaveGoesOnPlaying()
	{
		PlayAs(Name());
		Assert.StartsWith("level 1", Run("hold L", "run 2"));
	}

	[Fact]
	public void EscapeGoesBackToTheMenu()
	{
		PlayAs(Name());
		Assert.StartsWith("level 0", Run("hold Escape", "run 1"));
	}

	[Fact]
	public void ScoreAndLifeChangeTheLevelAndTheEnemiesFollowIt()
	{
		// Reads the speed of the one live enemy.
		int Speed() => Engine.live.Select(g => (EnemyController)g.GetComponent(typeof(EnemyController))).Single(e => e != null).speedy;
		PlayAs(Name());
		PlayerController.score = 20;
		// Score 20 gives level 2, 50 gives level 5, 100 gives the winner screen (level 4) and life
		// 0 the game-over screen (level 3).
		Assert.StartsWith("level 2", Run("run 1"));
		Run("run 2");
		Assert.InRange(Speed(), 3, 5);
		PlayerController.score = 50;
		Assert.StartsWith("level 5", Run("run 1"));
		Run("run 2");
		Assert.InRange(Speed(), 6, 8);
		PlayerController.score = 100;
		Assert.StartsWith("level 4", Run("run 1"));
		// The winner screen has no Play Game button, so the game is restarted from the menu.
		Play.Begin();
		PlayerController.score = 0;
		PlayAs(Name());
		PlayerController.life = 0;
		Assert.StartsWith("level 3", Run("run 1"));
	}

	// A returning player, after another player was stored, so that only the menu holds the returning one's id.
	static string PlayAsReturningPlayer()
	{
		string name = Name();
		db.InsertPlayerData(name, 0);
		// A later row is stored so the returning player's id is not the newest.
		db.InsertPlayerData(Name(), 0);
		PlayAs(name);
		return name;
	}

	[Fact]
	public void GameOverStoresTheScoreAndTryAgainStartsAFreshLevel()
	{
		string name = PlayAsReturningPlayer();
		PlayerController.score = 12;
		PlayerController.life = 0;
		Assert.StartsWith("level 3", Run("run 2"));
		Assert.Equal(12, db.GetPlayerInfo(name));
		// Try Again starts level 1 with life and score reset.
		string screen = Run("click Try Again", "run 2");
		Assert.StartsWith("level 1", screen);
		Assert.Contains("label: Life: 100%\nlabel: Score: 0\n", screen);
	}

	[Fact]
	public void WinnerStoresTheScoreAndPlayAgainGoesBackToTheMenu()
	{
		string name = PlayAsReturningPlayer();
		PlayerController.score = 100;
		Assert.StartsWith("level 4", Run("run 2"));
		Assert.Equal(100, db.GetPlayerInfo(name));
		// Play Again returns to the menu, and Play Game from there starts level 1.
		Assert.StartsWith("level 0", Run("click Play Again", "run 1"));
		Assert.StartsWith("level 1", Run("click Play Game", "run 2"));
	}

	[Fact]
	public void CheckPlayerIdExistsFindsOnlyGivenIds()
	{
		int id = db.InsertPlayerData(Name(), 0);
		Assert.True(db.CheckPlayerIdExists(id));
		// -1 was never given as an id.
		Assert.False(db.CheckPlayerIdExists(-1));
	}
}
