/// <summary>
/// What the game keeps between runs. GameDataManager reads and writes it as GameData.xml; a new game
/// starts at level 1.
/// </summary>
[System.Serializable]
public class GameData 
{
	public int level = 1;
	public bool endLessScene;
	public int health_level;
	public int bullet_time_level;
	public int chronosphere_level;
	public int endLessSceneDistance;
	public int endLessSceneDistance0;
	public int endLessSceneDistance1;
	public int endLessSceneDistance2;
}
