using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

// The engine's state is static: one test at a time.
[assembly: CollectionBehavior( DisableTestParallelization = true )]

/// <summary>Plays the example's scene with a save folder of its own, and keeps the log.</summary>
public abstract class SceneTest : IDisposable
{
	protected List<string> log = new List<string>();
	protected PlayerController player;
	protected SkillsController skills;
	string folder = Directory.CreateTempSubdirectory().FullName;
	
	protected SceneTest()
	{
		Application.persistentDataPath = folder;
		Application.logMessageReceived += OnLog;
	}
	
	/// <summary>Saves GameData with these fields unless null, loads the scene and, as the example does, starts the level.</summary>
	protected void Start( string data = "", bool begin = true )
	{
		if( data != null )
			File.WriteAllText( Path.Combine( folder, "GameData.xml" ), "<GameData>" + data + "</GameData>" );
		player = Scene.Load();
		skills = player.GetComponent<SkillsController>();
		if( begin )
			player.paused = false;
	}
	
	protected GameData Data
	{
		get { return GameObject.FindWithTag( "GameDataManager" ).GetComponent<GameDataManager>().gameData; }
	}
	
	protected void TouchAt( float x, float y )
	{
		Input.touches = new Touch[] { new Touch { position = new Vector2( x, y ), phase = TouchPhase.Began } };
	}
	
	protected bool Playing( string music )
	{
		return GameObject.Find( music ).GetComponent<AudioSource>().isPlaying;
	}
	
	void OnLog( string message, string stackTrace, LogType type )
	{
		log.Add( message );
	}
	
	public void Dispose()
	{
		Application.logMessageReceived -= OnLog;
		Directory.Delete( folder, true );
	}
}
