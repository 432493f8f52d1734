using UnityEngine;
using System.IO;
using System.Xml.Serialization;

/// <summary>
/// Holds gameData on the object tagged "GameDataManager". Awake reads GameData.xml from
/// Application.persistentDataPath when it exists, and Save writes it there.
/// </summary>
public class GameDataManager : MonoBehaviour 
{
	public GameData gameData;
	
	private XmlSerializer serializer = new XmlSerializer( typeof(GameData) );
	
	private string FilePath
	{
		get { return Path.Combine( Application.persistentDataPath, "GameData.xml" ); }
	}
	
	void Awake()
	{
		if( File.Exists( FilePath ) )
		{
			using( FileStream stream = File.OpenRead( FilePath ) )
			{
				gameData = serializer.Deserialize( stream ) as GameData;
			}
		}
		else
		{
			gameData = new GameData();
		}
	}
	
	public void Save()
	{
		using( FileStream stream = File.Create( FilePath ) )
		{
			serializer.Serialize( stream, gameData );
		}
	}
}
