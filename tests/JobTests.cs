using System;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts at the main menu that play/ builds and drives it as a player does, against the real database.
public class JobTests
{
	static readonly DatabaseController db = new DatabaseController();

	public JobTests()
	{
		Play.Begin();
		PlayerController.score = 0;
		PlayerController.life = 100;
	}

	static string Name() => "t" + Guid.NewGuid().ToString("N").Substring(0, 12);

	// Plays the commands in order and returns the last one's screen.
	static string Run(params string[] commands) => commands.Select(Play.Command).Last();

	[Fact]
	public void CheckPlayerIdExistsFindsOnlyGivenIds()
	{
		int id = db.InsertPlayerData(Name(), 0);
		Assert.True(db.CheckPlayerIdExists(id));
		Assert.False(db.CheckPlayerIdExists(-1));
	}
}
