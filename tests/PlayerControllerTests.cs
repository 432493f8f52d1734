/*
 * Drives PlayerController through the example scene. Each test writes GameData fields to its own
 * save folder and loads the scene through SceneTest.Start, then sets Input and steps frames of
 * 1/30 s. Most of the scene's other objects carry no scripts, so a message the player sends that
 * requires a receiver shows up in the log as "has no receiver!" with the target's name and any
 * value. That log is how the tests see which messages were sent. Health is read from the health
 * bar's slider, and music from the stub AudioSource's isPlaying.
 */
using UnityEngine;
using Xunit;

public class PlayerControllerTests : SceneTest
{
	[Theory]
	[InlineData( "<level>3</level>", 90 )]
	[InlineData( "<level>8</level>", 110 )]
	[InlineData( "<level>13</level>", 130 )]
	[InlineData( "<level>17</level>", 160 )]
	[InlineData( "<level>37</level>", 350 )]
	[InlineData( "<level>120</level>", 999 )]
	[InlineData( "<level>120</level><endLessScene>true</endLessScene>", 999999 )]
	public void StageLengthComesFromTheLevel( string data, int objectDistance )
	{
		// begin is false here, so the player stays paused as Scene.Load leaves it, and only the
		// length that was set up is checked.
		Start( data, false );
		Assert.Equal( objectDistance, player.objectDistance );
	}
	
	[Fact]
	public void StageStartsAtZeroWithWeaponOnePausedAndHealthFromItsLevel()
	{
		Start( "<health_level>3</health_level>", false );
		Assert.True( player.paused );
		Assert.Equal( 0, player.transform.position.x );
		Assert.Equal( 0, player.currentWeapon );
		Assert.False( GameObject.Find( "GunMesh2" ).GetComponent<SkinnedMeshRenderer>().enabled );
		player.paused = false;
		player.SendMessage( "ApplyDamage", 40f );
		Scene.Frames( 1 );
		// With health_level 3 the expected 120/160 after 40 damage means a full bar of 160, so the
		// slider reads 0.75.
		Assert.Equal( 120 / 160f, player.healthBar.sliderValue, 3 );
	}
	
	[Fact]
	public void KeyboardWalksTurnsAndStopsAtTheLeftEdge()
	{
		Start();
		Input.axes["Horizontal"] = 1;
		Scene.Frames( 30 );
		// Thirty frames of 1/30 s with the axis held is one second, so the expected 2.5 is a walk
		// of 2.5 units a second.
		Assert.Equal( 2.5f, player.transform.position.x, 3 );
		Assert.True( player.transform.localScale.x < 0 );
		Assert.Equal( 2, player.currentDistance );
		Input.axes["Horizontal"] = -1;
		Scene.Frames( 90 );
		// Ninety frames left would carry the player 7.5 units, to -5, so the range shows it held
		// near -2. stageMaxDistance keeps the best distance, 2, after currentDistance falls back
		// to 0.
		Assert.InRange( player.transform.position.x, -2f, -1.9f );
		Assert.True( player.transform.localScale.x > 0 );
		Assert.Equal( 0, player.currentDistance );
		Assert.Equal( 2, player.stageMaxDistance );
		Input.axes.Clear();
		log.Clear();
		Scene.Frames( 1 );
		// Once the input is cleared, one frame logs only the idle cross-fade, which goes to the
		// player's children and finds no animation script.
		Assert.Equal( new[] { "BroadcastMessage CrossFadeClip has no receiver! (Player, idle)" }, log );
	}
	
	[Fact]
	public void TouchZonesWalkLeftAndRight()
	{
		Start();
		TouchAt( 100, 100 );
		// Engine.Frame turns Began into Stationary after the first frame, so frames two and three
		// move the player through a touch that is still held. Three frames at 2.5 units a second
		// give -0.25.
		Scene.Frames( 3 );
		Assert.Equal( -0.25f, player.transform.position.x, 3 );
		TouchAt( 300, 100 );
		Scene.Frames( 6 );
		Assert.Equal( 0.25f, player.transform.position.x, 3 );
		TouchAt( 700, 100 );
		Scene.Frames( 3 );
		// Touches at 100 and 300 fall on either side of MiddlePoint's screen x of 240. The touch
		// at 700 lies beyond DirectionRange's 480 and moves nothing.
		Assert.Equal( 0.25f, player.transform.position.x, 3 );
	}
	
	[Fact]
	public void FireTellsStandingFromWalking()
	{
		Start();
		Input.keys.Add( "k" );
		Scene.Frames( 1 );
		// With "k" held the player fires Gun1 with 2 while standing and with 1 while walking.
		Assert.Contains( "SendMessage Fire has no receiver! (Gun1, 2)", log );
		Input.axes["Horizontal"] = 1;
		Scene.Frames( 1 );
		Assert.Contains( "SendMessage Fire has no receiver! (Gun1, 1)", log );
		player.SendMessage( "Fire0" );
		Assert.Contains( "SendMessage Fire0 has no receiver! (Gun1)", log );
	}
	
	[Fact]
	public void SwitchShowsOnlyTheChosenWeapon()
	{
		Start();
		Input.keys.Add( "3" );
		Scene.Frames( 1 );
		// Key "3" picks weapon index 2, and only GunMesh3 stays shown. Gun3 was built with
		// repeatBtn true, which the fire button's repeat now mirrors.
		Assert.Equal( 2, player.currentWeapon );
		for( int i = 1; i <= 4; i++ )
			Assert.Equal( i == 3, GameObject.Find( "GunMesh" + i ).GetComponent<SkinnedMeshRenderer>().enabled );
		Assert.True( GameObject.FindWithTag( "FireButton" ).GetComponent<UIButtonMessage>().repeat );
		// The stub's Vector3 == is exact, so the flash must sit at exactly (0.02, 0, 0.02) from
		// the button.
		Assert.Equal( GameObject.Find( "Weapon3Button" ).transform.position + new Vector3( 0.02f, 0, 0.02f ), GameObject.Find( "FlashButton" ).transform.position );
		Renderer barrel = GameObject.Find( "Barrel" ).GetComponent<Renderer>();
		// The barrel hangs under Gun2, so its renderer is shown only with weapon 2.
		Assert.False( barrel.enabled );
		player.SendMessage( "SwitchWeapon2" );
		Assert.True( barrel.enabled );
		player.SendMessage( "SwitchWeapon4" );
		Assert.False( barrel.enabled );
		Assert.True( GameObject.Find( "GunMesh4" ).GetComponent<SkinnedMeshRenderer>().enabled );
		player.paused = true;
		player.SendMessage( "SwitchWeapon1" );
		// While paused, SwitchWeapon1 is ignored and index 3 stays.
		Assert.Equal( 3, player.currentWeapon );
	}
	
	[Fact]
	public void OverheatMarkerFollowsThePlayer()
	{
		Start();
		Transform marker = GameObject.Find( "Overheat" ).transform;
		player.SendMessage( "OverheatOn" );
		Assert.Equal( 1.2f, marker.position.y );
		Input.axes["Horizontal"] = 1;
		Scene.Frames( 10 );
		Assert.Equal( player.transform.position.x, marker.position.x );
		player.SendMessage( "OverheatOff" );
		Assert.Equal( 10, marker.position.y );
	}
	
	[Fact]
	public void DamageSlowsThePlayerForAFifthOfASecond()
	{
		Start();
		player.SendMessage( "ApplyDamage", 30f );
		Input.axes["Horizontal"] = 1;
		Scene.Frames( 3 );
		Assert.Equal( 0.7f, player.healthBar.sliderValue, 3 );
		// Thirty of 100 health leaves 0.7. The first three frames run at 1.5 units a second: 3 ×
		// 1.5 / 30 = 0.15.
		Assert.Equal( 3 * 1.5f / 30, player.transform.position.x, 3 );
		Assert.Contains( "BroadcastMessage ChangeColor has no receiver! (Player, " + Color.red + ")", log );
		Scene.Frames( 4 );
		float x = player.transform.position.x;
		Scene.Frames( 3 );
		// After seven frames, about 0.233 s and more than a fifth of a second, the speed is back
		// to 2.5 and the colour is white again.
		Assert.Equal( x + 3 * 2.5f / 30, player.transform.position.x, 3 );
		Assert.Contains( "BroadcastMessage ChangeColor has no receiver! (Player, " + Color.white + ")", log );
	}
	
	[Fact]
	public void TheHitAfterHealthRunsOutEndsTheGame()
	{
		Start();
		player.SendMessage( "ApplyDamage", 100f );
		// Damage that takes health exactly to zero leaves the game running.
		Assert.False( player.paused );
		player.SendMessage( "ApplyDamage", 1f );
		Assert.True( player.paused );
		Assert.Contains( "SendMessage EndGame has no receiver! (GameOverMenu)", log );
		Assert.Contains( "SendMessage GameisOVer has no receiver! (Enemy1, True)", log );
		Assert.Contains( "SendMessage GameisOVer has no receiver! (Enemy2, True)", log );
		Assert.Contains( "SendMessage PlayClip has no receiver! (Gun1, dead)", log );
		Assert.False( Playing( "Music" ) );
		Assert.True( Playing( "GameOverMusic" ) );
		Assert.Equal( 0, player.healthBar.sliderValue );
		log.Clear();
		player.SendMessage( "ApplyDamage", 1f );
		// Once the game is over, further hits log nothing.
		Assert.Empty( log );
	}
	
	[Fact]
	public void ResetHealthAddsAThirdBelowSeventyPercentElseFills()
	{
		Start();
		player.SendMessage( "ApplyDamage", 50f );
		player.SendMessage( "ResetHealth" );
		Scene.Frames( 1 );
		Assert.Equal( 0.8f, player.healthBar.sliderValue, 3 );
		player.SendMessage( "ApplyDamage", 5f );
		player.SendMessage( "ResetHealth" );
		Scene.Frames( 1 );
		// 50 damage leaves 0.5, which ResetHealth raises to 0.8. Five more leave 0.75, not below
		// 0.7, so the bar fills to 1.
		Assert.Equal( 1f, player.healthBar.sliderValue, 3 );
	}
	
	[Fact]
	public void StageClearsAtItsLengthOutsideHowto()
	{
		Start();
		player.howto = true;
		player.transform.position = new Vector3( 90, 0, 0 );
		Scene.Frames( 1 );
		// In howto mode the stage does not clear even past 90, which is level 1's length as this
		// test sets it.
		Assert.False( player.levelClear );
		
		Start();
		player.transform.position = new Vector3( 90, 0, 0 );
		Scene.Frames( 1 );
		Assert.True( player.paused && player.levelClear );
		Assert.Equal( 2, Data.level );
		Assert.Contains( "SendMessage ShowRank has no receiver! (StageClearMenu)", log );
		Scene.Frames( 25 );
		Assert.True( player.transform.position.x > 91 );
		Assert.DoesNotContain( "SendMessage RemoveTarget has no receiver! (CameraShake)", log );
		Scene.Frames( 10 );
		// The player walks on past 91 after clearing, and CameraShake gets RemoveTarget only
		// between frames 25 and 35.
		Assert.Contains( "SendMessage RemoveTarget has no receiver! (CameraShake)", log );
		Assert.Contains( "SendMessage SaveMoneyRecord has no receiver! (Player)", log );
	}
	
	[Fact]
	public void ReviveRefillsAndReleasesTheEnemies()
	{
		Start();
		skills.SendMessage( "BulletTime" );
		Scene.Frames( 30 );
		player.SendMessage( "ApplyDamage", 100f );
		player.SendMessage( "ApplyDamage", 1f );
		player.SendMessage( "ResetStatus" );
		Scene.Frames( 1 );
		Assert.False( player.paused );
		Assert.True( Playing( "Music" ) );
		Assert.Equal( 1f, player.healthBar.sliderValue );
		Assert.Equal( 1f, skills.skillBar.sliderValue );
		Assert.Contains( "SendMessage HealthUp has no receiver! (ItemUp)", log );
		Assert.Contains( "SendMessage GameisOVer has no receiver! (Enemy1, False)", log );
		// Revival refills health and skill, restarts the music, and sends Enemy2 a 10000 damage
		// message.
		Assert.Contains( "SendMessage ApplyDamage has no receiver! (Enemy2, 10000)", log );
	}
	
	[Theory]
	[InlineData( 250, 300, 300, 250, 200 )]
	[InlineData( 400, 300, 400, 300, 200 )]
	[InlineData( 300, 0, 300, 200, 100 )]
	public void EndlessKeepsTheBestThreeDistances( int distance, int previousBest, int first, int second, int third )
	{
		Start( "<endLessScene>true</endLessScene><endLessSceneDistance0>300</endLessSceneDistance0><endLessSceneDistance1>200</endLessSceneDistance1><endLessSceneDistance2>100</endLessSceneDistance2>" );
		player.transform.position = new Vector3( distance + 0.5f, 0, 0 );
		Scene.Frames( 1 );
		player.SendMessage( "GameOver" );
		Assert.Contains( "SendMessage SaveMoneyRecord has no receiver! (Player)", log );
		Start( null );
		// Start(null) reloads without writing, so Data is what GameOver saved. 250 enters second
		// and 100 drops out. 400 takes first. A tie of 300 changes nothing and leaves
		// endLessSceneDistance at 0.
		Assert.Equal( new[] { previousBest, first, second, third }, new[] { Data.endLessSceneDistance, Data.endLessSceneDistance0, Data.endLessSceneDistance1, Data.endLessSceneDistance2 } );
	}
}
