using UnityEngine;

/// <summary>
/// A full-screen flash of one colour whose alpha falls to nothing over fadeLength seconds of game
/// time; then its object is destroyed. Nothing draws here: color is what a renderer would draw.
/// </summary>
public class LevelLoadFade : MonoBehaviour 
{
	public Color color;
	public float fadeLength;
	
	public static void FadeCurrentLevel( Color color, float fadeLength )
	{
		LevelLoadFade fade = new GameObject( "LevelLoadFade" ).AddComponent<LevelLoadFade>();
		fade.color = color;
		fade.fadeLength = fadeLength;
	}
	
	void Update()
	{
		color.a -= Time.deltaTime / fadeLength;
		if( color.a <= 0 )
		{
			Destroy( gameObject );
		}
	}
}
