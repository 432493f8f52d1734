using UnityEngine;

/// <summary>
/// What the level's Unity scene holds, named and tagged as the scripts look them up, with the public
/// fields set as the inspector would. The rest of the game's objects stand here without their scripts.
/// </summary>
public static class Scene
{
	public const float FrameTime = 1 / 30f;
	
	/// <summary>Loads the scene and runs its first frame; the player is then paused until the level starts.</summary>
	public static PlayerController Load()
	{
		Engine.LoadScene();
		Make( "GameDataManager", 0, 0, null, "GameDataManager" ).AddComponent<GameDataManager>();
		Make( "Main Camera", 0, 0, null, "MainCamera" ).AddComponent<Camera>().transform.position = new Vector3( 0, 0, -10 );
		
		GameObject player = Make( "Player", -1, 0, null, "Player" );
		PlayerController controller = player.AddComponent<PlayerController>();
		SkillsController skills = player.AddComponent<SkillsController>();
		controller.playerAudioSource = player.AddComponent<AudioSource>();
		
		bool[] repeats = { false, true, true, false };
		controller.playerWeapons = new Transform[repeats.Length];
		for( int i = 0; i < repeats.Length; i++ )
		{
			controller.playerWeapons[i] = Make( "Weapon" + ( i + 1 ), 0, 0, player.transform ).transform;
			GameObject gun = Make( "Gun" + ( i + 1 ), 0, 0, controller.playerWeapons[i] );
			gun.AddComponent<WeaponController>().repeatBtn = repeats[i];
			Make( "GunMesh" + ( i + 1 ), 0, 0, gun.transform ).AddComponent<SkinnedMeshRenderer>();
			Make( "Weapon" + ( i + 1 ) + "Button", 3 + i, -4 );
		}
		GameObject barrel = Make( "Barrel", 0, 0, controller.playerWeapons[1].GetChild( 0 ) );
		barrel.AddComponent<Barrel>();
		barrel.AddComponent<MeshRenderer>();
		controller.playerWeapons[3].GetChild( 0 ).gameObject.AddComponent<RailgunScript>();
		
		// The HUD. Through the main camera MiddlePoint is at screen (240, 320) and DirectionRange at
		// (480, 256); CenterBottom at (352, 256) and CenterTop at (608, 512).
		controller.healthBar = Make( "HealthBar", -6, 4 ).AddComponent<UISlider>();
		skills.skillBar = Make( "SkillBar", -6, 3.5f ).AddComponent<UISlider>();
		Make( "FireButton", 6, -2, null, "FireButton" ).AddComponent<UIButtonMessage>();
		Make( "FlashButton", 3, -4 );
		Make( "MiddlePoint", -3.75f, 0 );
		Make( "DirectionRange", 0, -1 );
		Make( "Overheat", 0, 10 );
		skills.bulletTimeButton = SkillButton( "BulletTimeButton", "BT_Push0001", 5 );
		skills.chronosphereButton = SkillButton( "ChronosphereButton", "CS_Push0001", 6 );
		skills.centerBottom = Make( "CenterBottom", -2, -1 ).transform;
		skills.centerTop = Make( "CenterTop", 2, 3 ).transform;
		
		skills.theLight = Make( "Light", 0, 5 ).AddComponent<Light>();
		skills.bulletTimeColor = new Color( 0.5f, 0.6f, 1, 1 );
		skills.chronosphereColor = new Color( 0.6f, 1, 0.6f, 1 );
		
		controller.music = skills.music = MakeMusic( "Music" );
		controller.gameover = MakeMusic( "GameOverMusic" );
		skills.bulletTimeMusic = MakeMusic( "BulletTimeMusic" );
		skills.chronosphereMusic = MakeMusic( "ChronosphereMusic" );
		skills.chronosphereMusic2 = MakeMusic( "ChronosphereMusic2" );
		skills.bulletskillMusic = Make( "BulletSkillSound", 0, 0 ).AddComponent<AudioSource>();
		skills.chronoskillMusic = Make( "ChronoSkillSound", 0, 0 ).AddComponent<AudioSource>();
		controller.deadAudio = new AudioClip { name = "dead" };
		controller.walkAudio = new AudioClip { name = "walk" };
		skills.skillOn = new AudioClip { name = "skillOn" };
		skills.skillOff = new AudioClip { name = "skillOff" };
		
		Make( "Pool", 0, 0 );
		Make( "CameraShake", 0, 0 );
		controller.GameOverMenu = Make( "GameOverMenu", 0, 0 );
		controller.StageClearMenu = Make( "StageClearMenu", 0, 0 );
		controller.itemUp = Make( "ItemUp", 0, 0 );
		Make( "Enemy1", 6, 0, null, "Enemy" );
		Make( "Enemy2", 9, 0, null, "Enemy" );
		
		Frames( 1 );
		return controller;
	}
	
	public static void Frames( int count )
	{
		for( int i = 0; i < count; i++ )
			Engine.Frame( FrameTime );
	}
	
	static GameObject Make( string name, float x, float y, Transform parent = null, string tag = "Untagged" )
	{
		GameObject gameObject = new GameObject( name ) { tag = tag };
		gameObject.transform.position = new Vector3( x, y, 0 );
		if( parent )
			gameObject.transform.parent = parent;
		return gameObject;
	}
	
	static Music MakeMusic( string name )
	{
		GameObject music = Make( name, 0, 0 );
		music.AddComponent<AudioSource>();
		return music.AddComponent<Music>();
	}
	
	/// <summary>A skill button with a child holding its animation, off until the skill runs, and its sprite.</summary>
	static Transform SkillButton( string name, string sprite, float x )
	{
		Transform button = Make( name, x, 0 ).transform;
		GameObject child = Make( name + "Sprite", x, 0, button );
		child.AddComponent<UISpriteAnimation>().enabled = false;
		child.AddComponent<UISprite>().spriteName = sprite;
		return button;
	}
}
