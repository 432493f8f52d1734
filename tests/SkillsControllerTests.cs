/*
 * Tests the skills controller in a simulated scene by sending it messages, pressing keys or
 * touching, advancing frames and then checking its state. The state checks cover skillStatus,
 * Time.timeScale, the light colour, the skill bar and the button sprite. In these tests
 * skillStatus is 0 when idle, 1 for bullet time and 2 for chronosphere. Start sets up the
 * controller before any messages are sent; one test passes it extra level settings.
 */
using UnityEngine;
using Xunit;

public class SkillsControllerTests : SceneTest
{
	/// <summary>
	/// Number of frames each test waits before it expects a skill can be activated again.
	/// </summary>
	const int Cooldown = 61;
	
	[Fact]
	public void BulletTimeSlowsTheGameUntilPressedAgain()
	{
		Start();
		skills.SendMessage( "BulletTime" );
		Assert.Equal( 0.2f, Time.timeScale );
		Assert.Equal( 1, skills.skillStatus );
		Assert.Equal( skills.bulletTimeColor, skills.theLight.color );
		Assert.True( Playing( "BulletTimeMusic" ) );
		Assert.True( GameObject.Find( "BulletTimeButtonSprite" ).GetComponent<UISpriteAnimation>().enabled );
		// The fade object exists right after activation and is gone ten frames later.
		Assert.NotNull( GameObject.Find( "LevelLoadFade" ) );
		Scene.Frames( 10 );
		Assert.Null( GameObject.Find( "LevelLoadFade" ) );
		
		// Changing the sprite first lets the check below prove that cancelling resets it to
		// BT_Push0001.
		GameObject.Find( "BulletTimeButtonSprite" ).GetComponent<UISprite>().spriteName = "BT_Push0005";
		Input.keysDown.Add( KeyCode.H );
		Scene.Frames( 1 );
		Assert.Equal( 1f, Time.timeScale );
		Assert.Equal( 0, skills.skillStatus );
		Assert.Equal( Color.white, skills.theLight.color );
		Assert.Equal( "BT_Push0001", GameObject.Find( "BulletTimeButtonSprite" ).GetComponent<UISprite>().spriteName );
		// Activating again straight after a cancel is refused until Cooldown frames have passed.
		skills.SendMessage( "BulletTime" );
		Assert.Equal( 0, skills.skillStatus );
		Scene.Frames( Cooldown );
		skills.SendMessage( "BulletTime" );
		Assert.Equal( 1, skills.skillStatus );
	}
	
	[Fact]
	public void ChronosphereStopsTheEnemiesAndSwitchesWithBulletTime()
	{
		Start();
		skills.SendMessage( "Chronosphere" );
		Assert.Equal( 2, skills.skillStatus );
		Assert.Equal( 1f, Time.timeScale );
		Assert.Equal( skills.chronosphereColor, skills.theLight.color );
		// The enemies and pool have no receiving script, so Unity's missing-receiver log lines
		// show that the broadcast reached each of them.
		Assert.Contains( "SendMessage EnableChronosphere has no receiver! (Enemy1)", log );
		Assert.Contains( "SendMessage EnableChronosphere has no receiver! (Enemy2)", log );
		Assert.Contains( "SendMessage EnableChronosphere has no receiver! (Pool)", log );
		Scene.Frames( Cooldown );
		skills.SendMessage( "BulletTime" );
		Assert.Equal( 1, skills.skillStatus );
		Assert.Equal( 0.2f, Time.timeScale );
		Assert.Contains( "SendMessage DisableChronosphere has no receiver! (Pool)", log );
		Scene.Frames( Cooldown );
		skills.SendMessage( "Chronosphere" );
		Assert.Equal( 2, skills.skillStatus );
		Assert.Equal( 1f, Time.timeScale );
		skills.SendMessage( "Chronosphere" );
		Assert.Equal( 0, skills.skillStatus );
	}
	
	[Fact]
	public void SkillsDrainAndIdleRefills()
	{
		Start( "<bullet_time_level>4</bullet_time_level><chronosphere_level>2</chronosphere_level>" );
		skills.SendMessage( "BulletTime" );
		Scene.Frames( 30 );
		// Example: (150 - 43 * 0.2) / 150 = 141.4 / 150 ≈ 0.943.
		Assert.Equal( ( 150 - 43 * 0.2f ) / 150, skills.skillBar.sliderValue, 3 );
		Scene.Frames( 540 );
		Assert.Equal( 0, skills.skillStatus );
		Assert.Equal( 1f, Time.timeScale );
		float bar = skills.skillBar.sliderValue;
		Scene.Frames( 30 );
		// While idle for 30 frames, the bar refills by 2 of its 150 units.
		Assert.Equal( bar + 2 / 150f, skills.skillBar.sliderValue, 3 );
		skills.SendMessage( "BulletTime" );
		Assert.Equal( 0, skills.skillStatus );
		skills.SendMessage( "ResetSkillPoints" );
		Scene.Frames( 1 );
		Assert.Equal( 1f, skills.skillBar.sliderValue );
		skills.SendMessage( "Chronosphere" );
		Scene.Frames( 30 );
		Assert.Equal( ( 150 - 42 ) / 150f, skills.skillBar.sliderValue, 3 );
	}
	
	[Fact]
	public void SpaceOrATouchInTheCentreCancels()
	{
		Start();
		skills.SendMessage( "BulletTime" );
		Scene.Frames( Cooldown );
		Input.keysDown.Add( KeyCode.Space );
		Scene.Frames( 1 );
		Assert.Equal( 0, skills.skillStatus );
		Scene.Frames( Cooldown );
		skills.SendMessage( "BulletTime" );
		// A touch away from the centre leaves the skill running.
		TouchAt( 100, 400 );
		Scene.Frames( 1 );
		Assert.Equal( 1, skills.skillStatus );
		TouchAt( 480, 384 );
		Scene.Frames( 1 );
		Assert.Equal( 0, skills.skillStatus );
	}
	
	[Fact]
	public void DisableSkillBlocksBothUntilFreed()
	{
		Start();
		skills.SendMessage( "BulletTime" );
		Scene.Frames( 30 );
		// Disabling ends the active skill at once and blocks both skills until it is called with
		// false.
		skills.SendMessage( "DisableSkill", true );
		Assert.Equal( 0, skills.skillStatus );
		Assert.Equal( 1f, Time.timeScale );
		Scene.Frames( Cooldown );
		skills.SendMessage( "BulletTime" );
		skills.SendMessage( "Chronosphere" );
		Assert.Equal( 0, skills.skillStatus );
		skills.SendMessage( "DisableSkill", false );
		Scene.Frames( Cooldown );
		Assert.Equal( 1f, skills.skillBar.sliderValue );
		skills.SendMessage( "Chronosphere" );
		Assert.Equal( 2, skills.skillStatus );
	}
}
