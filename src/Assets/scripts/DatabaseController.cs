/*
 * Stores and reads a space shooter's high scores and saved games in a MySQL database, with
 * LoadGame and ThePlayer as plain holders for the rows read back. Every query method opens a new
 * connection from connectionString and runs one SQL statement against the highscores or
 * playersinfo table. The connection, command and dataReader fields are typed object, so most calls
 * on them go through the UnityScript and Boo runtime helpers, which look members up by name at run
 * time. Caught exceptions are logged with Debug.Log and turned into a default return value instead
 * of reaching the caller.
 */
using UnityEngine;
using System;
using MySql.Data; 
using MySql.Data.MySqlClient;

[System.Serializable] public class DatabaseController : MonoBehaviour {
	/// <summary>
	/// Built once when the component is created, and the password part is read from the
	/// SPACEBATTLE_DB_PASSWORD environment variable at that moment, so changing the variable later
	/// does not affect an existing instance. Pooling=true lets the connector reuse physical
	/// connections across the many short open and close cycles below.
	/// </summary>
	public string connectionString = "Server=localhost;Database=spacebattle_highscores;UserID=spacebattle;Password=" + System.Environment.GetEnvironmentVariable("SPACEBATTLE_DB_PASSWORD") + ";Pooling=true;";
	/// <summary>
	/// Shared by every method: each call replaces it with a fresh MySqlConnection, so after a call
	/// it still refers to the last connection used.
	/// </summary>
	public object connection;
	public object command;
	/// <summary>
	/// Holds the reader of the most recent query, and the row-reading code fetches columns through
	/// this field by name, so each query must assign it before its loop reads any column.
	/// </summary>
	public object dataReader;
	/// <summary>
	/// Replaced with a new array on each GetTopFivePlayers call and returned by reference, so an
	/// array a caller got earlier is not cleared by the next call.
	/// </summary>
	public UnityScript.Lang.Array results = new UnityScript.Lang.Array();
	public int count;
	/// <summary>
	/// Static and excluded from serialization, so it is shared by all instances. InsertPlayerData
	/// stores each new row id here.
	/// </summary>
	[System.NonSerialized]
	public static int playerid;
	public ThePlayer p;
	public LoadGame lgame;
	/// <summary>
	/// Only gives p an empty ThePlayer, and no method in this class reads p afterwards.
	/// </summary>
	public virtual void Start ()  {
		p = new ThePlayer();
    }
	public virtual void Update ()  {
    }
	/// <summary>
	/// Returns at most five ThePlayer objects, highest playerscore first, each with only playername
	/// and playerscore filled from its row. An empty table gives an empty array, while any
	/// exception is logged and gives null, so callers must check for null as well as for an empty
	/// array.
	/// </summary>
	public virtual UnityScript.Lang.Array GetTopFivePlayers ()  {
		results = new UnityScript.Lang.Array();
		try {
			connection = new MySql.Data.MySqlClient.MySqlConnection(connectionString);
			// connection is typed object, so Open is called through the runtime's by-name Invoke.
			UnityScript.Lang.UnityRuntimeServices.Invoke(connection, "Open", new object[]{}, typeof(MonoBehaviour));
			command = new MySql.Data.MySqlClient.MySqlCommand("select * from highscores order by playerscore desc limit 5", (MySql.Data.MySqlClient.MySqlConnection)connection);
			dataReader = UnityScript.Lang.UnityRuntimeServices.Invoke(command, "ExecuteReader", new object[]{}, typeof(MonoBehaviour));
			// Read moves to the next row and returns false after the last one, and ToBool turns
			// the late-bound result into the loop condition.
			while(global::Boo.Lang.Runtime.RuntimeServices.ToBool(UnityScript.Lang.UnityRuntimeServices.Invoke(dataReader, "Read", new object[]{}, typeof(MonoBehaviour)))) {
				ThePlayer player = new ThePlayer();
				// GetSlice indexes the dataReader field by column name, reading that column from
				// the current row.
				player.playername = global::Boo.Lang.Runtime.RuntimeServices.GetSlice(this, "dataReader", new object[] {"playername"}).ToString();
				player.playerscore = global::Boo.Lang.Runtime.RuntimeServices.UnboxInt32(global::Boo.Lang.Runtime.RuntimeServices.GetSlice(this, "dataReader", new object[] {"playerscore"}));
				results.Add(player);
			}
			UnityScript.Lang.UnityRuntimeServices.Invoke(connection, "Close", new object[]{}, typeof(MonoBehaviour));
			UnityScript.Lang.UnityRuntimeServices.Invoke(connection, "Dispose", new object[]{}, typeof(MonoBehaviour));
			return results;
		} catch (System.Exception e) {
			Debug.Log(e.ToString());
		}
		return null;
    }
	public virtual System.Int32 InsertPlayerData ( object playername , object playerscore  )  {
		try {
			connection = new MySql.Data.MySqlClient.MySqlConnection(connectionString);
			UnityScript.Lang.UnityRuntimeServices.Invoke(connection, "Open", new object[]{}, typeof(MonoBehaviour));
			MySql.Data.MySqlClient.MySqlCommand cmd = new MySql.Data.MySqlClient.MySqlCommand("insert into highscores(playername,playerscore) values (?playername, ?playerscore)", (MySql.Data.MySqlClient.MySqlConnection)connection);
			cmd.Parameters.AddWithValue("?playername", playername);
			cmd.Parameters.AddWithValue("?playerscore", playerscore);
			cmd.ExecuteNonQuery();
			// LastInsertedId is a long, so the cast to int relies on ids staying within int range.
			playerid = (int)cmd.LastInsertedId;
			UnityScript.Lang.UnityRuntimeServices.Invoke(connection, "Close", new object[]{}, typeof(MonoBehaviour));
			UnityScript.Lang.UnityRuntimeServices.Invoke(connection, "Dispose", new object[]{}, typeof(MonoBehaviour));
			return playerid;
		} catch (System.Exception e) {
			Debug.Log(e.ToString());
		}
		return 0;
    }
	/// <summary>
	/// Overwrites playerscore on every highscores row whose playerid equals id. An id with no row
	/// changes nothing and raises no error, and errors are only logged, so the caller never learns
	/// whether the update happened.
	/// </summary>
	public virtual void UpdatePlayerData ( System.Int32 id , System.Int32 score  )  {
		try {
			connection = new MySql.Data.MySqlClient.MySqlConnection(connectionString);
			UnityScript.Lang.UnityRuntimeServices.Invoke(connection, "Open", new object[]{}, typeof(MonoBehaviour));
			MySql.Data.MySqlClient.MySqlCommand cmd = new MySql.Data.MySqlClient.MySqlCommand("update highscores set playerscore=?playerscore where playerid=?id", (MySql.Data.MySqlClient.MySqlConnection)connection);
			cmd.Parameters.AddWithValue("?id", id);
			cmd.Parameters.AddWithValue("?playerscore", score);
			cmd.ExecuteNonQuery();
			UnityScript.Lang.UnityRuntimeServices.Invoke(connection, "Close", new object[]{}, typeof(MonoBehaviour));
		} catch (System.Exception e) {
			Debug.Log(e.ToString());
		}
    }
	/// <summary>
	/// Returns the playerscore of the first highscores row with this playername, or 0 when no row
	/// matches or the query fails, so a stored score of 0 looks the same as a missing player.
	/// </summary>
	public virtual System.Int32 GetPlayerInfo ( System.String playername  )  {
		try {
			connection = new MySql.Data.MySqlClient.MySqlConnection(connectionString);
			UnityScript.Lang.UnityRuntimeServices.Invoke(connection, "Open", new object[]{}, typeof(MonoBehaviour));
			MySql.Data.MySqlClient.MySqlCommand cmd = new MySql.Data.MySqlClient.MySqlCommand("SELECT * FROM highscores WHERE playername=?playername", (MySql.Data.MySqlClient.MySqlConnection)connection);
			cmd.Parameters.AddWithValue("?playername", playername);
			dataReader = cmd.ExecuteReader();
			while(global::Boo.Lang.Runtime.RuntimeServices.ToBool(UnityScript.Lang.UnityRuntimeServices.Invoke(dataReader, "Read", new object[]{}, typeof(MonoBehaviour)))) {
				// Returning inside the loop stops at the first matching row, so with duplicate
				// names the row the database yields first wins.
				return global::Boo.Lang.Runtime.RuntimeServices.UnboxInt32(global::Boo.Lang.Runtime.RuntimeServices.GetSlice(this, "dataReader", new object[] {"playerscore"}));
			}
			return 0;
		} catch (System.Exception e) {
			Debug.Log(e.ToString());
			return 0;
		} finally {
			UnityScript.Lang.UnityRuntimeServices.Invoke(connection, "Close", new object[]{}, typeof(MonoBehaviour));
			UnityScript.Lang.UnityRuntimeServices.Invoke(connection, "Dispose", new object[]{}, typeof(MonoBehaviour));
		}
    }
	/// <summary>
	/// Same lookup as GetPlayerInfo, but returns the playerid column of the first row with this
	/// name, and 0 for no match or an error.
	/// </summary>
	public virtual System.Int32 GetPlayerId ( System.String playername  )  {
		try {
			connection = new MySql.Data.MySqlClient.MySqlConnection(connectionString);
			UnityScript.Lang.UnityRuntimeServices.Invoke(connection, "Open", new object[]{}, typeof(MonoBehaviour));
			MySql.Data.MySqlClient.MySqlCommand cmd = new MySql.Data.MySqlClient.MySqlCommand("SELECT * FROM highscores WHERE playername=?playername", (MySql.Data.MySqlClient.MySqlConnection)connection);
			cmd.Parameters.AddWithValue("?playername", playername);
			dataReader = cmd.ExecuteReader();
			while(global::Boo.Lang.Runtime.RuntimeServices.ToBool(UnityScript.Lang.UnityRuntimeServices.Invoke(dataReader, "Read", new object[]{}, typeof(MonoBehaviour)))) {
				return global::Boo.Lang.Runtime.RuntimeServices.UnboxInt32(global::Boo.Lang.Runtime.RuntimeServices.GetSlice(this, "dataReader", new object[] {"playerid"}));
			}
			return 0;
		} catch (System.Exception e) {
			Debug.Log(e.ToString());
			return 0;
		} finally {
			UnityScript.Lang.UnityRuntimeServices.Invoke(connection, "Close", new object[]{}, typeof(MonoBehaviour));
			UnityScript.Lang.UnityRuntimeServices.Invoke(connection, "Dispose", new object[]{}, typeof(MonoBehaviour));
		}
    }
	/// <summary>
	/// True as soon as one highscores row has this playername. The catch logs without returning, so
	/// an exception falls through the finally block to the last return false.
	/// </summary>
	public virtual System.Boolean CheckPlayerNameExists ( System.String playername  )  {
		try {
			connection = new MySql.Data.MySqlClient.MySqlConnection(connectionString);
			UnityScript.Lang.UnityRuntimeServices.Invoke(connection, "Open", new object[]{}, typeof(MonoBehaviour));
			MySql.Data.MySqlClient.MySqlCommand cmd = new MySql.Data.MySqlClient.MySqlCommand("select * from highscores where playername=?playername", (MySql.Data.MySqlClient.MySqlConnection)connection);
			cmd.Parameters.AddWithValue("?playername", playername);
			dataReader = cmd.ExecuteReader();
			while(global::Boo.Lang.Runtime.RuntimeServices.ToBool(UnityScript.Lang.UnityRuntimeServices.Invoke(dataReader, "Read", new object[]{}, typeof(MonoBehaviour)))) {
				return true;
			}
			return false;
		} catch (System.Exception e) {
			Debug.Log(e.ToString());
		} finally {
			UnityScript.Lang.UnityRuntimeServices.Invoke(connection, "Close", new object[]{}, typeof(MonoBehaviour));
			UnityScript.Lang.UnityRuntimeServices.Invoke(connection, "Dispose", new object[]{}, typeof(MonoBehaviour));
		}
		return false;
    }
	/// <summary>
	/// Reports whether highscores has a row with this playerid, and false also covers a failed
	/// query.
	/// </summary>
	public virtual System.Boolean CheckPlayerIdExists ( System.Int32 userid  )  {
		try {
			connection = new MySql.Data.MySqlClient.MySqlConnection(connectionString);
			UnityScript.Lang.UnityRuntimeServices.Invoke(connection, "Open", new object[]{}, typeof(MonoBehaviour));
			MySql.Data.MySqlClient.MySqlCommand cmd = new MySql.Data.MySqlClient.MySqlCommand("select playerid from highscores where playerid=?userid", (MySql.Data.MySqlClient.MySqlConnection)connection);
			cmd.Parameters.AddWithValue("?userid", userid);
			dataReader = cmd.ExecuteReader();
			while(global::Boo.Lang.Runtime.RuntimeServices.ToBool(UnityScript.Lang.UnityRuntimeServices.Invoke(dataReader, "Read", new object[]{}, typeof(MonoBehaviour)))) {
				return true;
			}
			return false;
		} catch (System.Exception e) {
			Debug.Log(e.ToString());
			return false;
		} finally {
			UnityScript.Lang.UnityRuntimeServices.Invoke(connection, "Close", new object[]{}, typeof(MonoBehaviour));
			UnityScript.Lang.UnityRuntimeServices.Invoke(connection, "Dispose", new object[]{}, typeof(MonoBehaviour));
		}
    }
	/// <summary>
	/// Inserts a new playersinfo row without checking for an existing one, so calling it twice for
	/// the same playerid adds a second row unless the table rejects it. posx and posy go to
	/// playerxpos and playerypos, and errors are only logged.
	/// </summary>
	public virtual void SaveGame ( System.Int32 playerid , System.Int32 playerscore , System.Int32 gamelevel , System.Int32 playerlife , System.Double posx , System.Double posy  )  {
		try {
			connection = new MySql.Data.MySqlClient.MySqlConnection(connectionString);
			UnityScript.Lang.UnityRuntimeServices.Invoke(connection, "Open", new object[]{}, typeof(MonoBehaviour));
			MySql.Data.MySqlClient.MySqlCommand cmd = new MySql.Data.MySqlClient.MySqlCommand("insert into playersinfo(playerid,playerscore,gamelevel,playerlife,playerxpos,playerypos) values (?playerid, ?playerscore, ?gamelevel, ?playerlife, ?posx, ?posy)", (MySql.Data.MySqlClient.MySqlConnection)connection);
			cmd.Parameters.AddWithValue("?playerid", playerid);
			cmd.Parameters.AddWithValue("?playerscore", playerscore);
			cmd.Parameters.AddWithValue("?gamelevel", gamelevel);
			cmd.Parameters.AddWithValue("?playerlife", playerlife);
			cmd.Parameters.AddWithValue("?posx", posx);
			cmd.Parameters.AddWithValue("?posy", posy);
			cmd.ExecuteNonQuery();
		} catch (System.Exception e) {
			Debug.Log(e.ToString());
		} finally {
			UnityScript.Lang.UnityRuntimeServices.Invoke(connection, "Close", new object[]{}, typeof(MonoBehaviour));
			UnityScript.Lang.UnityRuntimeServices.Invoke(connection, "Dispose", new object[]{}, typeof(MonoBehaviour));
		}
    }
	/// <summary>
	/// Rewrites score, level, life and position on every playersinfo row with this playerid. With
	/// no such row nothing is saved, so a first save has to go through SaveGame.
	/// </summary>
	public virtual void UpdateSavedGame ( System.Int32 playerid , System.Int32 playerscore , System.Int32 gamelevel , System.Int32 playerlife , System.Double posx , System.Double posy  )  {
		try {
			connection = new MySql.Data.MySqlClient.MySqlConnection(connectionString);
			UnityScript.Lang.UnityRuntimeServices.Invoke(connection, "Open", new object[]{}, typeof(MonoBehaviour));
			MySql.Data.MySqlClient.MySqlCommand cmd = new MySql.Data.MySqlClient.MySqlCommand("update playersinfo set playerscore=?playerscore,gamelevel=?gamelevel,playerlife=?playerlife,playerxpos=?posx,playerypos=?posy where playerid=?playerid", (MySql.Data.MySqlClient.MySqlConnection)connection);
			cmd.Parameters.AddWithValue("?playerid", playerid);
			cmd.Parameters.AddWithValue("?playerscore", playerscore);
			cmd.Parameters.AddWithValue("?gamelevel", gamelevel);
			cmd.Parameters.AddWithValue("?playerlife", playerlife);
			cmd.Parameters.AddWithValue("?posx", posx);
			cmd.Parameters.AddWithValue("?posy", posy);
			cmd.ExecuteNonQuery();
		} catch (System.Exception e) {
			Debug.Log(e.ToString());
		} finally {
			UnityScript.Lang.UnityRuntimeServices.Invoke(connection, "Close", new object[]{}, typeof(MonoBehaviour));
			UnityScript.Lang.UnityRuntimeServices.Invoke(connection, "Dispose", new object[]{}, typeof(MonoBehaviour));
		}
    }
	/// <summary>
	/// Same check as CheckPlayerIdExists, but against playersinfo, so it tells whether a saved game
	/// exists for this id.
	/// </summary>
	public virtual System.Boolean CheckPlayerIdExistsSavedGame ( System.Int32 userid  )  {
		try {
			connection = new MySql.Data.MySqlClient.MySqlConnection(connectionString);
			UnityScript.Lang.UnityRuntimeServices.Invoke(connection, "Open", new object[]{}, typeof(MonoBehaviour));
			MySql.Data.MySqlClient.MySqlCommand cmd = new MySql.Data.MySqlClient.MySqlCommand("select playerid from playersinfo where playerid=?userid", (MySql.Data.MySqlClient.MySqlConnection)connection);
			cmd.Parameters.AddWithValue("?userid", userid);
			dataReader = cmd.ExecuteReader();
			while(global::Boo.Lang.Runtime.RuntimeServices.ToBool(UnityScript.Lang.UnityRuntimeServices.Invoke(dataReader, "Read", new object[]{}, typeof(MonoBehaviour)))) {
				return true;
			}
			return false;
		} catch (System.Exception e) {
			Debug.Log(e.ToString());
			return false;
		} finally {
			UnityScript.Lang.UnityRuntimeServices.Invoke(connection, "Close", new object[]{}, typeof(MonoBehaviour));
			UnityScript.Lang.UnityRuntimeServices.Invoke(connection, "Dispose", new object[]{}, typeof(MonoBehaviour));
		}
    }
	/// <summary>
	/// Reads the first playersinfo row for userid into the lgame field and returns it. With no row
	/// the result keeps the constructor defaults (id 0, level 0, posy -8.5) rather than being null,
	/// and null comes back only after a caught exception.
	/// </summary>
	public virtual LoadGame LoadTheGame ( System.Int32 userid  )  {
		try {
			connection = new MySql.Data.MySqlClient.MySqlConnection(connectionString);
			UnityScript.Lang.UnityRuntimeServices.Invoke(connection, "Open", new object[]{}, typeof(MonoBehaviour));
			MySql.Data.MySqlClient.MySqlCommand cmd = new MySql.Data.MySqlClient.MySqlCommand("select * from playersinfo where playerid=?userid", (MySql.Data.MySqlClient.MySqlConnection)connection);
			cmd.Parameters.AddWithValue("?userid", userid);
			dataReader = cmd.ExecuteReader();
			// Created before the loop so the no-row path still returns an object with default
			// values.
			lgame = new LoadGame();
			while(global::Boo.Lang.Runtime.RuntimeServices.ToBool(UnityScript.Lang.UnityRuntimeServices.Invoke(dataReader, "Read", new object[]{}, typeof(MonoBehaviour)))) {
				lgame.playerid = global::Boo.Lang.Runtime.RuntimeServices.UnboxInt32(global::Boo.Lang.Runtime.RuntimeServices.GetSlice(this, "dataReader", new object[] {"playerid"}));
				lgame.playerscore = global::Boo.Lang.Runtime.RuntimeServices.UnboxInt32(global::Boo.Lang.Runtime.RuntimeServices.GetSlice(this, "dataReader", new object[] {"playerscore"}));
				lgame.gamelevel = global::Boo.Lang.Runtime.RuntimeServices.UnboxInt32(global::Boo.Lang.Runtime.RuntimeServices.GetSlice(this, "dataReader", new object[] {"gamelevel"}));
				lgame.playerlife = global::Boo.Lang.Runtime.RuntimeServices.UnboxInt32(global::Boo.Lang.Runtime.RuntimeServices.GetSlice(this, "dataReader", new object[] {"playerlife"}));
				lgame.posx = global::Boo.Lang.Runtime.RuntimeServices.UnboxDouble(global::Boo.Lang.Runtime.RuntimeServices.GetSlice(this, "dataReader", new object[] {"playerxpos"}));
				lgame.posy = global::Boo.Lang.Runtime.RuntimeServices.UnboxDouble(global::Boo.Lang.Runtime.RuntimeServices.GetSlice(this, "dataReader", new object[] {"playerypos"}));
				return lgame;
			}
			return lgame;
		} catch (System.Exception e) {
			Debug.Log(e.ToString());
		} finally {
			UnityScript.Lang.UnityRuntimeServices.Invoke(connection, "Close", new object[]{}, typeof(MonoBehaviour));
			UnityScript.Lang.UnityRuntimeServices.Invoke(connection, "Dispose", new object[]{}, typeof(MonoBehaviour));
		}
		return null;
    }
	public virtual void Main ()  {
    }
}
/// <summary>
/// Holds one playersinfo row, filled field by field by LoadTheGame.
/// </summary>
[System.Serializable] public class LoadGame : System.Object {
	public int playerid;
	public int playerscore;
	public int gamelevel;
	public int playerlife;
	public double posx;
	public double posy;
	/// <summary>
	/// LoadTheGame returns these defaults unchanged when no saved row exists, so -8.5 becomes the y
	/// position in that case.
	/// </summary>
	public LoadGame ( )  {
		playerid = 0;
		playerscore = 0;
		gamelevel = 0;
		playerlife = 0;
		posx = 0.0f;
		posy = -8.5d;
	}
}
/// <summary>
/// One high-score entry, whose two fields GetTopFivePlayers fills from a row.
/// </summary>
[System.Serializable] public class ThePlayer : System.Object {
	public string playername;
	public 	int playerscore;
	/// <summary>
	/// Starts the named player at score 0.
	/// </summary>
	public ThePlayer (System.String playername )  {this.playername = playername;
		playerscore = 0;
	}
	/// <summary>
	/// Leaves playername null and playerscore at 0, for callers that fill the fields afterwards.
	/// </summary>
	public ThePlayer ( )  {
	}
}
