// Stand-in for Unity's clock, input, application and log (the engine is not rebuilt), and Engine, the
// player loop that Unity runs itself and that the host calls here.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float timeScale = 1;
	}
	
	/// <summary>Unity reads the devices; here the host sets the axes, the held keys, the keys that went down and the touches.</summary>
	public static class Input
	{
		public static Dictionary<string, float> axes = new Dictionary<string, float>();
		public static HashSet<string> keys = new HashSet<string>();
		public static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		public static Touch[] touches = new Touch[0];
		
		public static int touchCount { get { return touches.Length; } }
		
		public static float GetAxis( string axisName )
		{
			float value;
			axes.TryGetValue( axisName, out value );
			return value;
		}
		
		public static bool GetKey( string name )
		{
			return keys.Contains( name );
		}
		
		public static bool GetKeyDown( KeyCode key )
		{
			return keysDown.Contains( key );
		}
		
		/// <summary>Not Unity's API: the host lets go of every axis, key and touch.</summary>
		public static void Release()
		{
			axes.Clear();
			keys.Clear();
			keysDown.Clear();
			touches = new Touch[0];
		}
	}
	
	public static class Application
	{
		public delegate void LogCallback( string condition, string stackTrace, LogType type );
		
		public static event LogCallback logMessageReceived;
		
		/// <summary>The stand-in plays as the editor's play mode does.</summary>
		public static bool isEditor { get { return true; } }
		
		/// <summary>Read-only in Unity; the host may set it here. By default the folder the program starts from.</summary>
		public static string persistentDataPath = ".";
		
		internal static void Log( string message, LogType type )
		{
			if( logMessageReceived != null )
				logMessageReceived( message, "", type );
		}
	}
	
	public static class Debug
	{
		public static void LogError( object message )
		{
			Application.Log( message.ToString(), LogType.Error );
		}
	}
	
	/// <summary>Read-only in Unity; the host may set it here.</summary>
	public static class Screen
	{
		public static int width = 960;
		public static int height = 640;
	}
	
	/// <summary>Not Unity's API: its scene loading and player loop, which the host calls here.</summary>
	public static class Engine
	{
		internal static List<GameObject> objects = new List<GameObject>();
		static List<KeyValuePair<float, IEnumerator>> routines = new List<KeyValuePair<float, IEnumerator>>();
		
		/// <summary>Clears every object, the clock and the input, as loading a scene does.</summary>
		public static void LoadScene()
		{
			objects.Clear();
			routines.Clear();
			Time.time = 0;
			Time.deltaTime = 0;
			Time.timeScale = 1;
			Input.Release();
		}
		
		/// <summary>One frame of the given real seconds: Start where due, Update, the coroutines that are due, LateUpdate.</summary>
		public static void Frame( float seconds )
		{
			Time.deltaTime = seconds * Time.timeScale;
			Time.time += Time.deltaTime;
			
			List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
			foreach( GameObject gameObject in objects )
			{
				foreach( Component component in gameObject.components )
				{
					MonoBehaviour behaviour = component as MonoBehaviour;
					if( behaviour != null && behaviour.enabled )
						behaviours.Add( behaviour );
				}
			}
			foreach( MonoBehaviour behaviour in behaviours )
			{
				if( !behaviour.started )
				{
					behaviour.started = true;
					behaviour.Call( "Start", null );
				}
			}
			foreach( MonoBehaviour behaviour in behaviours )
				behaviour.Call( "Update", null );
			foreach( KeyValuePair<float, IEnumerator> routine in routines.ToArray() )
			{
				if( routine.Key <= Time.time )
				{
					routines.Remove( routine );
					Resume( routine.Value );
				}
			}
			foreach( MonoBehaviour behaviour in behaviours )
				behaviour.Call( "LateUpdate", null );
			
			// A key goes down for one frame, and a touch begins in one.
			Input.keysDown.Clear();
			for( int i = 0; i < Input.touches.Length; i++ )
				Input.touches[i].phase = TouchPhase.Stationary;
		}
		
		internal static void Resume( IEnumerator routine )
		{
			if( routine.MoveNext() )
			{
				WaitForSeconds wait = routine.Current as WaitForSeconds;
				routines.Add( new KeyValuePair<float, IEnumerator>( Time.time + ( wait == null ? 0 : wait.seconds ), routine ) );
			}
		}
	}
}
