/*
 * Drives the side-scrolling player. Awake sets the stage goal distance and maximum health from the
 * shared save data, and Start caches scene objects and arms the first weapon. Update turns
 * keyboard and touch input into horizontal movement, firing and weapon switches. The paused flag
 * gates most of this; it is set on death in ApplyDamage and on reaching objectDistance, which
 * starts the ClearStage coroutine. Update clears movement each frame, GoLeft and GoRight fill it,
 * and LateUpdate reads it to choose the idle clip. Other components are reached through Unity's
 * SendMessage and BroadcastMessage by method name.
 */
using UnityEngine;
using System.Collections;

public class PlayerController : MonoBehaviour 
{
	public float baseHealth = 100.0f;
	public float healthIncrementPerLevel = 20.0f;
	public float normalSpeed = 2.5f;
	public float hurtSpeed = 1.5f;
	/// <summary>
	/// Left bound on x. GoLeft and GoRight drop the step when it would carry the player below this
	/// value.
	/// </summary>
	private float xMin = -2.0f;
	
	[HideInInspector]
	public Transform thisTransform;
	[HideInInspector]
	public Transform robotTransform;
	[HideInInspector]
	public Vector3 movement;
	[HideInInspector]
	public Vector3 playerVelocity;
	
	[HideInInspector]
	public bool mountedOnRobot = false;
	
	[HideInInspector]
	public int currentWeapon = 0;
	
	/// <summary>
	/// When true, reaching objectDistance does not clear the stage, so the run continues past the
	/// goal.
	/// </summary>
	public bool howto;
	
	private float maxHealth;
	public Transform[] playerWeapons;
	public UISlider healthBar;
	public GameObject GameOverMenu;
	public GameObject StageClearMenu;
	
	private GameObject cam;
	private float health;
	
	private float characterSpeed;
	
		
	private UIButtonMessage buttonScript;	

	private Transform weapon1Button;
	private Transform weapon2Button;
	private Transform weapon3Button;
	private Transform weapon4Button;
	private Transform flashButton;
	
	private Transform middlePoint;
	private Transform directionRange;
	
	private Vector3 middleScreenPoint;
	private Vector3 directionScreenRange;
	
	private Camera mainCamera;
	/// <summary>
	/// Time at which the hurt tint and hurt speed wear off. Each hit in ApplyDamage pushes it 0.2 s
	/// ahead.
	/// </summary>
	private float hurtEndTime;

	private bool highPerformance;
	[HideInInspector]
	public int level;
	
	[HideInInspector]
	public int difficulty;
	[HideInInspector]
	public bool paused;
	[HideInInspector]
	public bool levelClear;
	[HideInInspector]
	public int stageMaxDistance;
	[HideInInspector]
	public int currentDistance;
	[HideInInspector]
	public int headgear;
	/// <summary>
	/// Whole-unit x distance at which Update clears the stage. Awake overwrites it based on the
	/// level.
	/// </summary>
	[HideInInspector]
	public int objectDistance = 100;
	

	public Music music;
	public Music gameover;
	public AudioSource playerAudioSource;
	public AudioClip deadAudio;
	public AudioClip walkAudio;
	/// <summary>
	/// Earliest time the next footstep clip may play, which limits footsteps to one every 0.75 s.
	/// </summary>
	private float walkAudioIntervalTime;
	
	private Transform overheatTransform;
	private bool overheatOn = false;
	
	private GameDataManager gameDataManager;
	
	private bool isEndLess;
	
	public GameObject itemUp;
	
	void Awake()
	{
		gameDataManager = GameObject.FindWithTag ("GameDataManager").GetComponent<GameDataManager>();
		level = gameDataManager.gameData.level;
		isEndLess = gameDataManager.gameData.endLessScene;
		
		
		// Goal distance by level bracket, with the endless scene given a goal far out of reach.
		// From level 20 to 99, integer division steps the goal every five levels: level 23 gives
		// 23/5 = 4, and 4 * 50 = 200. Level 100 or more fixes the goal at 999.
		if( isEndLess ) {
			objectDistance = 999999;
		}
		else if( level <= 5 ) {
			objectDistance = 90;
		}
		else if( level >= 6 && level <= 10 ) {
			objectDistance = 110;
		}
		else if( level >= 11 && level <= 15 ) {
			objectDistance = 130;
		}
		else if( level >= 16 && level < 20 ) {
			objectDistance = 160;
		}
		else if( level < 100 ) {
			objectDistance = level/5 * 50;
		}
		else {
			objectDistance = 999;
		}
		
		// Example: with the defaults 100 and 20, a stored health level of 2 gives 100 + 2 * 20 =
		// 140.
		maxHealth = baseHealth + gameDataManager.gameData.health_level*healthIncrementPerLevel;
	}
	
	void Start () 
	{
		// Every run starts at x = 0, so currentDistance counts from the start line.
		transform.position = new Vector3(0, transform.position.y, transform.position.z);
		
		health = maxHealth;
		characterSpeed = normalSpeed;
		
		mainCamera = GameObject.FindWithTag("MainCamera").camera;
		thisTransform = GetComponent<Transform>();

		buttonScript = GameObject.FindWithTag("FireButton").GetComponent<UIButtonMessage>();

		weapon1Button = GameObject.Find("Weapon1Button").transform;
		weapon2Button  = GameObject.Find( "Weapon2Button").transform;
		weapon3Button = GameObject.Find( "Weapon3Button" ).transform;
		weapon4Button  = GameObject.Find( "Weapon4Button" ).transform;
		flashButton = GameObject.Find( "FlashButton" ).transform;
		
		middlePoint = GameObject.Find("MiddlePoint").transform;
		directionRange = GameObject.Find("DirectionRange").transform;
		// Touch zones are measured once, here, in screen pixels. OnLeftButtonPressed and
		// OnRightButtonPressed compare touches against these cached points.
		middleScreenPoint = mainCamera.WorldToScreenPoint(middlePoint.position);
		directionScreenRange = mainCamera.WorldToScreenPoint(directionRange.position);
		
		overheatTransform = GameObject.Find("Overheat").transform;
		
		cam = GameObject.Find ("CameraShake");
		
		// Runs while paused still holds its default of false, so the guard in SwitchWeapon1 lets
		// weapon 0 be armed. Setting paused before this call would skip the selection.
		SwitchWeapon1();
		
		// The player starts paused and ignores input until the flag is cleared, as ResetStatus
		// does.
		paused = true;
	}
	
	void Update()
	{	
		// The bar updates even while paused. During the clear walk, Update does nothing except
		// keep walking right.
		healthBar.sliderValue = health / maxHealth;
		
		if( levelClear )
		{
			GoRight();
			return;
		}	
		if( paused )
			return;

		currentDistance = Mathf.FloorToInt(thisTransform.position.x);
		if( currentDistance < 0 )
			currentDistance = 0;
		
		// ClearStage sets paused before its first yield, so the next frame returns early and the
		// coroutine starts only once.
		if( !howto && currentDistance >= objectDistance )
		{
			StartCoroutine (ClearStage());	
		}
		
		if( currentDistance > stageMaxDistance )
		{
			stageMaxDistance = currentDistance;	
		}
		
		// The hurt speed doubles as the hurt flag. hurtEndTime is 0.2 s after the latest hit.
		if( characterSpeed == hurtSpeed && Time.time > hurtEndTime )
        {
            BroadcastMessage( "ChangeColor", Color.white );
            characterSpeed = normalSpeed;
        }
		
		// Cleared each frame so that only input handled in this frame counts as movement for Fire
		// and LateUpdate.
		movement = Vector3.zero;
	
		if(Input.GetAxis("Horizontal") > 0 )
		{	
			
			GoRight();
		}
		
		if(Input.GetAxis("Horizontal") < 0 )
		{	
			GoLeft();
		}
		
		if( Input.GetKey("k") )
		{
			Fire();	
		}
		
		if( Input.GetKey( "1" ) )
		{
			SwitchWeapon1();	
		}
		if( Input.GetKey ( "2" ) )
		{
			SwitchWeapon2();	
		}
		if( Input.GetKey ( "3" ) )
		{
			SwitchWeapon3();	
		}
		if( Input.GetKey ( "4" ) )
		{
			SwitchWeapon4();	
		}
		
		// Touch buttons are checked after the keys, so a key and a touch in the same direction
		// both call the move method, giving two steps in one frame.
		if( OnLeftButtonPressed() )
		{
			GoLeft();
		}
		if( OnRightButtonPressed() )
		{
			GoRight();
		}
		
		// While overheat is shown, its marker follows the player on x and z and keeps its own
		// height.
		if( overheatOn )
			overheatTransform.position = new Vector3(thisTransform.position.x, overheatTransform.position.y, thisTransform.position.z );
 	}
	
	/// <summary>
	/// Places the overheat marker at height 1.2 above the player. OverheatOff moves it to height 10
	/// instead.
	/// </summary>
	public void OverheatOn()
	{
		overheatOn = true;
		overheatTransform.position = new Vector3(thisTransform.position.x, 1.2f, overheatTransform.position.z );
	}
	
	public void OverheatOff()
	{
		overheatOn = false;
		overheatTransform.position = new Vector3(thisTransform.position.x, 10, overheatTransform.position.z );
	}
	
	void LateUpdate()
	{
		if( paused )
			return;
		// Copies this frame's step. It stays zero when no move happened or when a move was dropped
		// at xMin, so a dropped step also plays idle.
		playerVelocity = movement;
		
		if( movement == Vector3.zero )
		{
			BroadcastMessage( "CrossFadeClip", "idle" );	
		}
	}
	
	/// <summary>
	/// Faces left by making localScale.x positive, plays the run clip and a throttled footstep,
	/// then steps by speed times frame time. Example: at 2.5 units per second and a 0.02 s frame,
	/// the step is 0.05 units.
	/// </summary>
	void GoLeft()
	{
		if( thisTransform.localScale.x < 0 )
		{	
			thisTransform.localScale = new Vector3( -thisTransform.localScale.x, thisTransform.localScale.y, thisTransform.localScale.z );	
		}		
		BroadcastMessage( "CrossFadeClip", "run");
		if( walkAudioIntervalTime < Time.time )
		{
			playerAudioSource.PlayOneShot( walkAudio );
			walkAudioIntervalTime = Time.time + 0.75f;
		}
		
		movement = Vector3.left * characterSpeed * Time.deltaTime;
		
		if( thisTransform.position.x + movement.x < xMin )
		{
			movement = Vector3.zero;	
		}
		
		thisTransform.Translate(movement);
	}
	
	/// <summary>
	/// Mirror of GoLeft that faces right with a negative localScale.x. Update also calls it during
	/// the clear walk while paused is true, and the paused check keeps footsteps silent then.
	/// </summary>
	void GoRight()
	{
		if( thisTransform.localScale.x > 0 )
		{	
			thisTransform.localScale = new Vector3( -thisTransform.localScale.x, thisTransform.localScale.y, thisTransform.localScale.z );		
		}
		
		BroadcastMessage( "CrossFadeClip", "run" );
		if( !paused && walkAudioIntervalTime < Time.time )
		{
			playerAudioSource.PlayOneShot( walkAudio );
			walkAudioIntervalTime = Time.time + 0.75f;
		}
		
		movement = Vector3.right * characterSpeed * Time.deltaTime;
		
		if( thisTransform.position.x + movement.x < xMin )
		{
			movement = Vector3.zero;	
		}
		
		thisTransform.Translate(movement);	
	}
	
	/// <summary>
	/// Sends Firing to the current weapon without requiring a receiver, then sends Fire with 1 if
	/// the player moved this frame and 2 if standing still. When called from Update, movement input
	/// has already been handled, so movement is current.
	/// </summary>
	void Fire()
	{
		if( paused )
			return;
		
		playerWeapons[currentWeapon].GetChild(0).SendMessage( "Firing", SendMessageOptions.DontRequireReceiver );
		
		if( movement != Vector3.zero )
		{
			playerWeapons[currentWeapon].GetChild(0).SendMessage( "Fire", 1 );	
		}
		else
		{
			playerWeapons[currentWeapon].GetChild(0).SendMessage( "Fire", 2 );	
		}
	}
	
	void Fire0()
	{
		playerWeapons[currentWeapon].GetChild(0).SendMessage( "Fire0" );
	}
	
	/// <summary>
	/// Shows only the weapon at index by enabling its gun, barrel and railgun renderers and its
	/// laser sight, and disabling them on every other weapon. playerWeapons needs at least
	/// InitiatePlayer.WeaponSum entries, each with a first child that holds a SkinnedMeshRenderer.
	/// </summary>
	void SelectWeapon( int index )
	{
		OverheatOff();
		for( int i = 0; i < InitiatePlayer.WeaponSum; i++ )
		{
			SkinnedMeshRenderer gun = playerWeapons[i].GetChild(0).GetComponentInChildren<SkinnedMeshRenderer>();
			Barrel barrel = playerWeapons[i].GetChild(0).GetComponentInChildren<Barrel>();
			RailgunScript railgun = playerWeapons[i].GetChild(0).GetComponent<RailgunScript>();
			SkinnedMeshRenderer railgunRenderer = null;
			if( railgun )
			{
				railgunRenderer = railgun.gameObject.GetComponentInChildren<SkinnedMeshRenderer>();
			}
			
			if( i == index )
			{
				gun.enabled = true;	
				if( barrel )
				{
					barrel.renderer.enabled = true;		
				}
				if( railgunRenderer )
				{
					railgunRenderer.enabled = true;	
				}
				playerWeapons[i].GetChild(0).SendMessage("EnableLaserSight", SendMessageOptions.DontRequireReceiver);
			}
			else
			{
				gun.enabled = false;	
				if( barrel )
				{
					barrel.renderer.enabled = false;		
				}
				if( railgunRenderer )
				{
					railgunRenderer.enabled = false;	
				}
				playerWeapons[i].GetChild(0).SendMessage("DisableLaserSight", SendMessageOptions.DontRequireReceiver);
			}
		}	
	}
	
	/// <summary>
	/// Sets the fire button's repeat mode from this weapon's setting, moves the flash marker onto
	/// this weapon's button and records currentWeapon before SelectWeapon updates the visuals.
	/// SwitchWeapon2 to SwitchWeapon4 follow the same steps for indexes 1 to 3.
	/// </summary>
	void SwitchWeapon1()
	{
		if( paused )
			return;
		
		WeaponController wc = playerWeapons[0].GetChild(0).GetComponent<WeaponController>();
		buttonScript.repeat = wc.repeatBtn;
		flashButton.position = weapon1Button.position + new Vector3( 0.02f,0,0.02f);
		currentWeapon = 0;
		SelectWeapon( 0 );		
	}
	
	void SwitchWeapon2()
	{
		if( paused )
			return;
		WeaponController wc = playerWeapons[1].GetChild(0).GetComponent<WeaponController>();
		buttonScript.repeat = wc.repeatBtn;
		flashButton.position = weapon2Button.position + new Vector3( 0.02f,0,0.02f);
		currentWeapon = 1;
		SelectWeapon( 1 );	
	}
	
	void SwitchWeapon3()
	{
		if( paused )
			return;
		WeaponController wc = playerWeapons[2].GetChild(0).GetComponent<WeaponController>();
		buttonScript.repeat = wc.repeatBtn;
		flashButton.position = weapon3Button.position + new Vector3( 0.02f,0,0.02f);
		currentWeapon = 2;
		SelectWeapon( 2 );	
	}
	
	void SwitchWeapon4()
	{
		if( paused )
			return;
		WeaponController wc = playerWeapons[3].GetChild(0).GetComponent<WeaponController>();
		buttonScript.repeat = wc.repeatBtn;
		flashButton.position = weapon4Button.position + new Vector3( 0.02f,0,0.02f);
		currentWeapon = 3;
		SelectWeapon( 3 );	
	}
	
	/// <summary>
	/// Health is checked before the damage is subtracted, so the hit that drops health to zero or
	/// below only hurts, and death comes on the next hit. Example: 10 health and 15 damage leave
	/// -5, and the next call ends the game.
	/// </summary>
	void ApplyDamage( float damage )
	{
		if( paused )
			return;
		
		// Game over pauses the player, disables skills, notifies the menu and every tagged enemy,
		// swaps the music and plays the dead clip on the current weapon.
		if( health <= 0 )
		{
			paused = true;
			
			SendMessage( "DisableSkill", true );
			GameOverMenu.SendMessage( "EndGame" );
			
			GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
			
			foreach( GameObject enemy in enemies )
			{
				enemy.SendMessage("GameisOVer", true);	
			}
			
			music.Stop();
			gameover.Play();
			playerAudioSource.PlayOneShot( deadAudio );
			OverheatOff();
			healthBar.sliderValue = 0;
			
			playerWeapons[currentWeapon].GetChild(0).SendMessage( "PlayClip", "dead" );			
		}
		else
		{			
			health -= damage;
			
			playerWeapons[currentWeapon].GetChild(0).SendMessage( "PlayClip", "hurt" );
			
			// Tints red only when no hurt window is running, so repeated hits within 0.2 s just
			// extend the window.
			if( Time.time > hurtEndTime )
	        {
	            BroadcastMessage( "ChangeColor", Color.red );
	        }
	        
	        hurtEndTime = Time.time + 0.2f;
	        characterSpeed = hurtSpeed;

		}
	}
	
	/// <summary>
	/// True when any touch lies below the direction zone's top and left of the middle point.
	/// Requiring Time.timeScale above zero makes touches count only while time runs.
	/// </summary>
	bool OnLeftButtonPressed()
    {
		if( Input.touchCount > 0 && Time.timeScale > 0 )
        {
            foreach( Touch touchEvent in Input.touches )
            {
                if( touchEvent.position.y < directionScreenRange.y )
				{
					if( touchEvent.position.x < middleScreenPoint.x )
					{
						return true;	
					}
				}
            }
        }
		
		return false;
    }
	
	/// <summary>
	/// The right zone lies below the same top edge, between the middle point and
	/// directionScreenRange.x.
	/// </summary>
	bool OnRightButtonPressed()
	{
		if( Input.touchCount > 0 && Time.timeScale > 0 )
        {
            foreach( Touch touchEvent in Input.touches )
            {
                if( touchEvent.position.y < directionScreenRange.y )
				{
					if( touchEvent.position.x > middleScreenPoint.x )
					{
						if( touchEvent.position.x < directionScreenRange.x )
						{
							return true;	
						}
					}
				}
            }
        }
		
		return false;
	}
	
	/// <summary>
	/// Heals 30 percent of maximum when health is below 70 percent of maximum, and otherwise fills
	/// it. Example: with a maximum of 140, health 50 is under 98 and becomes 92, while health 100
	/// becomes 140.
	/// </summary>
	void ResetHealth()
	{
		if( health < maxHealth * 0.7 )
		{
			health += maxHealth * 0.3f;	
		}
		else
		{
			health = maxHealth;	
		}
	}
	
	/// <summary>
	/// Ends the stage. It pauses input, sets levelClear so Update walks the player right, stops
	/// skills, shows the rank menu, stops enemies, advances the saved level and records the endless
	/// score. After one second of scaled time, it tells the camera shake object to remove its
	/// target and saves money.
	/// </summary>
	IEnumerator ClearStage()
	{		
		paused = true;
		levelClear = true;
		SendMessage( "DisableSkill", true );
		BroadcastMessage( "ChangeColor", Color.white );
		StageClearMenu.SendMessage( "ShowRank" );
		
		GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
			
		foreach( GameObject enemy in enemies )
		{
			enemy.SendMessage("GameisOVer", true);	
		}
		gameDataManager.gameData.level = level + 1;
		
		if( isEndLess )
			EndLessSceneHighestScore();
		
		
		
		OverheatOff();
		
		yield return new WaitForSeconds(1);
		
		cam.SendMessage( "RemoveTarget" );
		
		SendMessage( "SaveMoneyRecord" );
	}
	
	/// <summary>
	/// Revives the player. It unpauses, restarts the music, re-enables skills with full points,
	/// refills health, and sends each tagged enemy GameisOVer false followed by 10000 damage.
	/// </summary>
	void ResetStatus()
	{
		paused = false;
			
		music.Play();
		gameover.Stop();
		
		SendMessage( "DisableSkill", false );
		
		health = maxHealth;
		
		itemUp.SendMessage( "HealthUp" );
		
		GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
			
		foreach( GameObject enemy in enemies )
		{
			enemy.SendMessage("GameisOVer", false);	
			enemy.SendMessage ("ApplyDamage", 10000f);
		}
	}
	
	void GameOver()
	{
		if( isEndLess )
			EndLessSceneHighestScore();
		
		gameObject.SendMessage( "SaveMoneyRecord" );
	}
	
	/// <summary>
	/// Keeps the three best endless distances in descending order 0, 1, 2, after first copying the
	/// old best into endLessSceneDistance. Example: stored values 300, 200, 100 and a run of 250
	/// become 300, 250, 200. A tie with the first or second value returns before Save is called.
	/// </summary>
	void EndLessSceneHighestScore()
	{
		gameDataManager.gameData.endLessSceneDistance = gameDataManager.gameData.endLessSceneDistance0;
		if( gameDataManager.gameData.endLessSceneDistance0 < currentDistance  )
		{
			gameDataManager.gameData.endLessSceneDistance2 = gameDataManager.gameData.endLessSceneDistance1;
			gameDataManager.gameData.endLessSceneDistance1 = gameDataManager.gameData.endLessSceneDistance0;
			gameDataManager.gameData.endLessSceneDistance0 = currentDistance;
			
		}
		else if( gameDataManager.gameData.endLessSceneDistance0 == currentDistance )
			return;
		else if( gameDataManager.gameData.endLessSceneDistance0 > currentDistance )
		{
			if( gameDataManager.gameData.endLessSceneDistance1 < currentDistance )
			{
				gameDataManager.gameData.endLessSceneDistance2 = gameDataManager.gameData.endLessSceneDistance1;
				gameDataManager.gameData.endLessSceneDistance1 = currentDistance;
			}
			else if( gameDataManager.gameData.endLessSceneDistance1 == currentDistance )
				return;
			else if( gameDataManager.gameData.endLessSceneDistance1 > currentDistance )
			{
				if(  gameDataManager.gameData.endLessSceneDistance2 < currentDistance )
				{
					gameDataManager.gameData.endLessSceneDistance2 = currentDistance;	
				}
			}
		}
		
		gameDataManager.Save();
	}
}
