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
		Frames( 1 );
		Assert.Equal( 120 / 160f, player.healthBar.sliderValue, 3 );
	}
}
