/*
 * Runs two player skills from one pool of skill points. Bullet time (skillStatus 1) slows the
 * whole game through Time.timeScale, and chronosphere (skillStatus 2) messages every tagged enemy
 * and the pool object. Points refill while no skill runs and drain at a per-second cost while one
 * does; running dry, tapping the center zone or DisableSkill returns to status 0 through
 * ResumeNormal. nextSkillTime and skillInterval form a cooldown between switches, and
 * skillInterval is scaled by slowRatio during bullet time. PlayerController sends DisableSkill on
 * death, stage clear and revive.
 */
using UnityEngine;

public class SkillsController : MonoBehaviour 
{
	public float slowRatio = 0.2f;
	public float skillIntervalTime = 2;
	[HideInInspector]
	public int skillStatus;
	[HideInInspector]
	public Material background;
	[HideInInspector]
	public GameObject pool;
	
	[HideInInspector]
	public GameObject mainCamera;
	[HideInInspector]
	public Transform mainCameraTransform;
	
	public Music music;
	
	public UISlider skillBar;
	public Light theLight;
	public Color bulletTimeColor;
	public Color chronosphereColor;
	public AudioSource bulletskillMusic;
	public AudioSource chronoskillMusic;
	public Music bulletTimeMusic;
	public Music chronosphereMusic;
	public Music chronosphereMusic2;
	public AudioClip skillOn;
	public AudioClip skillOff;
	
	
	public Transform centerTop;
	public Transform centerBottom;
	
	private Vector3 centerTopSceen;
	private Vector3 centerBottomSceen;
	
	private float skillPoints;
	public float maxSkillPoints = 150;
	
	private float bulletTimeCost;
	private float chronosphereCost;
	public float bulletTimeDecrementPerLevel = 5.5f;
	public float chronosphereDecrementPerLevel = 3;
	
	/// <summary>
	/// Earliest time a skill may switch. Starting ten seconds in the past lets the first skill
	/// start at once.
	/// </summary>
	private float nextSkillTime = -10;
	
	public Transform bulletTimeButton;
	public Transform chronosphereButton;
	
	private UISpriteAnimation bulletTimeButtonAn;
	private UISpriteAnimation chronoButtonAn;
	
	private UISprite bulletTimeButtonSp;
	private UISprite chronoButtonSp;
	
	/// <summary>
	/// Cooldown length in scaled time: 2 s normally, and 2 * 0.2 = 0.4 s in bullet time, which is
	/// still about 2 real seconds.
	/// </summary>
	private float skillInterval;
	
	private PlayerController playercontroller;

	private bool dead;
	
	
	private GameDataManager gameDataManager;
	
	void Awake()
	{
		playercontroller = GetComponent<PlayerController>();
		gameDataManager = GameObject.FindWithTag ("GameDataManager").GetComponent<GameDataManager>();
		
		// Drain per second falls as upgrades rise. Example: bullet_time_level 2 gives 65 - 11 =
		// 54, so a full 150 points lasts about 2.8 s of scaled time. Because Time.deltaTime is
		// scaled, that is about 14 real seconds at slowRatio 0.2.
		bulletTimeCost = 65 - gameDataManager.gameData.bullet_time_level * bulletTimeDecrementPerLevel;
		chronosphereCost = 48 - gameDataManager.gameData.chronosphere_level * chronosphereDecrementPerLevel;
	}
	
	void Start()
	{
		music.Play();
		
		skillPoints = maxSkillPoints;
		
		mainCamera = GameObject.FindWithTag( "MainCamera" );
		mainCameraTransform = mainCamera.transform;
		
	    centerTopSceen = mainCamera.camera.WorldToScreenPoint(centerTop.position);
		centerBottomSceen = mainCamera.camera.WorldToScreenPoint(centerBottom.position);
		
		bulletTimeButtonAn = bulletTimeButton.GetComponentInChildren<UISpriteAnimation>();
		chronoButtonAn = chronosphereButton.GetComponentInChildren<UISpriteAnimation>();
		
		bulletTimeButtonSp = bulletTimeButton.GetComponentInChildren<UISprite>();
		chronoButtonSp = chronosphereButton.GetComponentInChildren<UISprite>();
		
		pool = GameObject.Find("Pool");
		
		skillInterval = skillIntervalTime;
	}
	
	void Update()
	{
		// Points refill only while no skill runs, at 2 per second.
		if( skillStatus == 0 && skillPoints < maxSkillPoints )
		{
			skillPoints += 2 * Time.deltaTime;	
		}
		
		// The drain below runs only while points are above zero, so a frame that overshoots leaves
		// points negative, and the next frame ends the skill here. Setting nextSkillTime just
		// before now makes ResumeNormal's loop run.
		if( skillPoints < 0 )
		{
			nextSkillTime = Time.time - Time.deltaTime;
			ResumeNormal();
		}
		
		if( skillStatus == 1 && skillPoints > 0 )
		{
			skillPoints -= bulletTimeCost * Time.deltaTime;	
		}
		
		if( skillStatus == 2 && skillPoints > 0 )
		{
			skillPoints -= chronosphereCost * Time.deltaTime;	
		}
		
		skillBar.sliderValue = skillPoints/maxSkillPoints;
		
		if( CancelSkill() )
		{
			nextSkillTime = Time.time - Time.deltaTime;
			ResumeNormal();
		}
		
		// Editor-only keys: H and J toggle the two skills. Space calls ResumeNormal without moving
		// nextSkillTime, so it ends a skill only once the cooldown has passed.
		if( Application.isEditor )
		{
			if( Input.GetKeyDown(KeyCode.Space) )
			{
				ResumeNormal();
			}
			
			if( Input.GetKeyDown(KeyCode.H) )
			{
				BulletTime();
			}
			
			if( Input.GetKeyDown(KeyCode.J) )
			{
				Chronosphere();
			}			
		}
		
	}
	
	/// <summary>
	/// Ends the active skill once the cooldown has passed, then starts a new cooldown of
	/// skillInterval; if nextSkillTime is still ahead, nothing happens. The ToNormal methods reset
	/// skillInterval to its full value before it is read, so the cooldown after leaving bullet time
	/// is 2 s, not 0.4 s.
	/// </summary>
	void ResumeNormal()
    {		
        while( nextSkillTime < Time.time )
		{
			if( skillStatus == 1 )
			{	
				BulletTimeToNormal();
				
			}
			else if( skillStatus == 2 )
			{		
				ChronosphereToNormal();
			}
			
			nextSkillTime = Time.time + skillInterval;	
		}	
    }
	
	/// <summary>
	/// True for a touch that began inside the screen rectangle spanned by centerBottom at the lower
	/// left and centerTop at the upper right.
	/// </summary>
	bool CancelSkill()
    {
		if( Input.touchCount > 0 )
        {
            foreach( Touch touchEvent in Input.touches )
            {
                if( touchEvent.position.y > centerBottomSceen.y )
				{
                	if( touchEvent.position.y < centerTopSceen.y )
					{
						if( touchEvent.position.x > centerBottomSceen.x )
						{
							if( touchEvent.position.x < centerTopSceen.x )
							{
								if( touchEvent.phase == TouchPhase.Began )
								{
									return true;	
								}
							}
						}
					}
				}
            }
        }
		
		return false;
    }
	
	void BulletTimeToNormal()
	{
		skillStatus = 0;
		bulletTimeButtonAn.enabled = false;
		bulletTimeButtonSp.spriteName = "BT_Push0001";
		
		Time.timeScale = 1;
		skillInterval = skillIntervalTime;
		
		BroadcastMessage("DisableSlowMotion");
		
		music.Play();
		bulletTimeMusic.Stop();
		bulletskillMusic.PlayOneShot( skillOff );
		
		LevelLoadFade.FadeCurrentLevel( Color.white, 0.3f );
		theLight.color = Color.white;
	}
	
	void ChronosphereToNormal()
	{		
		skillStatus = 0;
		chronoButtonAn.enabled = false;
		chronoButtonSp.spriteName = "CS_Push0001";
		
		GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
			
		foreach( GameObject enemy in enemies )
		{
			enemy.SendMessage("DisableChronosphere");	
		}	
		pool.SendMessage("DisableChronosphere");
		
		music.Play();
		chronosphereMusic.Stop();
		chronosphereMusic2.Stop();
		chronoskillMusic.PlayOneShot( skillOff );
		
		LevelLoadFade.FadeCurrentLevel( Color.white, 0.3f );
		theLight.color = Color.white;
	}
	
	/// <summary>
	/// Pressing again during bullet time ends it through ResumeNormal, which pushes nextSkillTime
	/// ahead so the loop below does not restart it. If the cooldown ran out more than one interval
	/// ago, nextSkillTime is moved to just before now so the loop runs. Starting a skill needs more
	/// than 10 points. Example: from normal, the switch sets skillInterval to 0.4 before it is
	/// added, so nextSkillTime lands 0.4 scaled seconds ahead and the loop stops.
	/// </summary>
	void BulletTime()
	{
		if( dead )
			return;
		
		if( playercontroller.paused )
			return;
		
		if( skillStatus == 1 )
		{
			nextSkillTime = Time.time - Time.deltaTime;
			ResumeNormal();
		}
		
		if( Time.time - skillInterval > nextSkillTime )
        {
            nextSkillTime = Time.time - Time.deltaTime;
        }
        
        while( skillPoints > 10 && nextSkillTime < Time.time )
        {
			if( skillStatus == 0 )
			{
				NormalToBulletTime();	
			}
			else if( skillStatus == 2 )
			{
				ChronosphereToBulletTime();	
			}
		
			nextSkillTime += skillInterval;	
        }	
	}
	
	/// <summary>
	/// Slowing time through timeScale also makes Time.time advance more slowly, so skillInterval
	/// and the fade time shrink by the same ratio.
	/// </summary>
	void NormalToBulletTime()
	{
		skillStatus = 1;
		bulletTimeButtonAn.enabled = true;
		
		
		
		Time.timeScale = slowRatio;
		skillInterval = skillIntervalTime*slowRatio;
		
		BroadcastMessage("EnableSlowMotion");
		
		music.Pause();
		bulletTimeMusic.Play();
		bulletskillMusic.PlayOneShot( skillOn );
		
		LevelLoadFade.FadeCurrentLevel( Color.white, 0.3f*slowRatio );
		theLight.color = bulletTimeColor;
	}
	
	/// <summary>
	/// Switches directly from chronosphere, removing it from enemies and the pool before slowing
	/// time. The normal music stays paused.
	/// </summary>
	void ChronosphereToBulletTime()
	{
		skillStatus = 1;
		bulletTimeButtonAn.enabled = true;
		
		chronoButtonAn.enabled = false;
		chronoButtonSp.spriteName = "CS_Push0001";
		
		Time.timeScale = slowRatio;
		skillInterval = skillIntervalTime * slowRatio;
		
		BroadcastMessage("EnableSlowMotion");
		
		GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
			
		foreach( GameObject enemy in enemies )
		{
			enemy.SendMessage("DisableChronosphere");	
		}
		pool.SendMessage("DisableChronosphere");
		
		bulletTimeMusic.Play();
		chronosphereMusic.Stop();
		chronosphereMusic2.Stop();
		
		LevelLoadFade.FadeCurrentLevel( Color.white, 0.3f*slowRatio );
		theLight.color = bulletTimeColor;
	}
	
	/// <summary>
	/// Uses the same toggle and cooldown logic as BulletTime, for status 2. Chronosphere leaves
	/// timeScale at 1, so skillInterval stays at 2 s.
	/// </summary>
	void Chronosphere()
	{
		if( dead )
			return;
		
		if( playercontroller.paused )
			return;
		
		if( skillStatus == 2 )
		{
			nextSkillTime = Time.time - Time.deltaTime;
			ResumeNormal();
		}
		
		if( Time.time - skillInterval > nextSkillTime )
        {
            nextSkillTime = Time.time - Time.deltaTime;
        }
        
        while( skillPoints > 10 && nextSkillTime < Time.time )
        {
			if( skillStatus == 0 )
			{
				NormalToChronosphere();	
			}
			else if( skillStatus == 1 )
			{
				BulletTimeToChronosphere();	
			}
		
			nextSkillTime += skillInterval;
        }
	}
	
	void NormalToChronosphere()
	{
		skillStatus = 2;
		
		music.Pause();
		chronosphereMusic.Play();
		chronosphereMusic2.Play();
		chronoskillMusic.PlayOneShot( skillOn );
		LevelLoadFade.FadeCurrentLevel( Color.white, 0.3f );
		theLight.color = chronosphereColor;
		
		chronoButtonAn.enabled = true;
			
		GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
			
		foreach( GameObject enemy in enemies )
		{
			enemy.SendMessage("EnableChronosphere");	
		}
		pool.SendMessage("EnableChronosphere");
	}
	
	/// <summary>
	/// Restores timeScale to 1 and the full interval before Chronosphere adds that interval to
	/// nextSkillTime.
	/// </summary>
	void BulletTimeToChronosphere()
	{
		skillStatus = 2;
		
		bulletTimeButtonAn.enabled = false;
		bulletTimeButtonSp.spriteName = "BT_Push0001";
		
		chronoButtonAn.enabled = true;
		
		Time.timeScale = 1;
		skillInterval = skillIntervalTime;
		
		BroadcastMessage("DisableSlowMotion");
		
		GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
			
		foreach( GameObject enemy in enemies )
		{
			enemy.SendMessage("EnableChronosphere");	
		}
		pool.SendMessage("EnableChronosphere");
		
		bulletTimeMusic.Stop();
		chronosphereMusic.Play();
		chronosphereMusic2.Play();
		
		LevelLoadFade.FadeCurrentLevel( Color.white, 0.3f );
		theLight.color = chronosphereColor;
	}
	
	/// <summary>
	/// Forces any skill off at once; setting nextSkillTime just before now lets ResumeNormal run,
	/// which still starts a new cooldown. True sets dead, which blocks BulletTime and Chronosphere.
	/// False clears dead and refills points.
	/// </summary>
	void DisableSkill( bool isDisable )
	{
		nextSkillTime = Time.time - Time.deltaTime;
		
		chronosphereMusic.Stop();
		chronosphereMusic2.Stop();
		
		bulletTimeMusic.Stop();
		
		ResumeNormal();
		
		dead = isDisable;
		
		if( !isDisable )
			skillPoints = maxSkillPoints;
	}
	
	void ResetSkillPoints()
	{
		skillPoints = maxSkillPoints;	
	}
}
