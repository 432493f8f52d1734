/*
 * Drives the game from standard input. Main routes every Unity log message into a list, loads the
 * scene and unpauses the player. Each non-empty line is split into words, and Run releases all
 * input, sets up the one action the command names and runs that many 1/30 s frames. Report then
 * prints the player's state and the grouped log. A failing command prints an error line instead of
 * a report.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The start, in the host's place: loads the scene, starts the level and runs frames of 1/30 s from the
/// commands typed on standard input, printing a status line and that command's log after each.
/// </summary>
public static class Program
{
	static PlayerController player;
	static List<string> log = new List<string>();
	
	public static void Main()
	{
		// Messages pile up here until Report prints and clears them.
		Application.logMessageReceived += ( message, stackTrace, type ) => log.Add( message );
		player = Scene.Load();
		// What starts the level in the game is not in this repository.
		player.paused = false;
		Report();
		string line;
		while( ( line = Console.ReadLine() ) != null )
		{
			string[] words = line.Split( ' ', StringSplitOptions.RemoveEmptyEntries );
			if( words.Length == 0 )
				continue;
			try
			{
				Run( words );
				Report();
			}
			catch( Exception e )
			{
				Console.WriteLine( "error: " + line + ": " + e.Message );
			}
		}
	}
	
	static void Run( string[] words )
	{
		// Releasing first keeps one command's axis, keys or touch from carrying into the next.
		Input.Release();
		int frames = 1;
		switch( words[0] )
		{
			case "right":
			case "left":
				// For example, "right 5" holds Horizontal at 1 for five frames.
				frames = Count( words, 1 );
				Input.axes["Horizontal"] = words[0] == "right" ? 1 : -1;
				break;
			case "key":
				frames = Count( words, 2 );
				Input.keys.Add( words[1] );
				break;
			case "press":
				KeyCode key;
				// The digit test rejects words like "32" that Enum.TryParse would accept as a raw
				// KeyCode value.
				if( char.IsDigit( words[1][0] ) || !Enum.TryParse( words[1], true, out key ) )
					throw new FormatException( "press takes Space, H or J" );
				Input.keysDown.Add( key );
				break;
			case "touch":
				frames = Count( words, 3 );
				// The touch counts as Began only in the first frame, because Engine.Frame turns it
				// Stationary afterwards.
				Input.touches = new Touch[] { new Touch { position = new Vector2( float.Parse( words[1] ), float.Parse( words[2] ) ), phase = TouchPhase.Began } };
				break;
			case "send":
				player.SendMessage( words[1], words.Length > 2 ? Argument( words[2] ) : null );
				break;
			case "wait":
				frames = Count( words, 1 );
				break;
			default:
				throw new FormatException( "commands are right N, left N, key K [N], press K, touch X Y [N], send NAME [ARG], wait N" );
		}
		Scene.Frames( frames );
	}
	
	/// <summary>The frame count at index, 1 when the command leaves it out.</summary>
	static int Count( string[] words, int index )
	{
		// A non-numeric count throws a FormatException, which Main prints as an error.
		return words.Length > index ? int.Parse( words[index] ) : 1;
	}
	
	static object Argument( string word )
	{
		float number;
		bool flag;
		// Float is tried before bool, so "1" becomes 1f, "true" becomes true and any other word
		// stays a string.
		if( float.TryParse( word, out number ) )
			return number;
		if( bool.TryParse( word, out flag ) )
			return flag;
		return word;
	}
	
	static void Report()
	{
		SkillsController skills = player.GetComponent<SkillsController>();
		Console.WriteLine( string.Format( "time {0:F2} x {1:F2} distance {2}/{3} health {4:F2} skill {5:F2} paused {6} levelClear {7} weapon {8} repeat {9} timeScale {10:F2} skillStatus {11} light {12}",
			Time.time, player.transform.position.x, player.currentDistance, player.objectDistance, player.healthBar.sliderValue, skills.skillBar.sliderValue, player.paused,
			player.levelClear, player.currentWeapon + 1, GameObject.FindWithTag( "FireButton" ).GetComponent<UIButtonMessage>().repeat, Time.timeScale, skills.skillStatus, skills.theLight.color ) );
		// Three identical messages print as one "3x" line, in order of first appearance.
		foreach( IGrouping<string, string> entry in log.GroupBy( message => message ) )
			Console.WriteLine( "  " + entry.Count() + "x " + entry.Key );
		log.Clear();
	}
}
