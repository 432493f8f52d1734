// Stand-in for Unity's UnityEngine (the engine is not rebuilt): objects, components and messages,
// only the members this project calls, behaving as Unity documents them.
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		
		/// <summary>
		/// Only a null reference gives false here. In Unity a destroyed object also gives false,
		/// and this stub never marks one destroyed.
		/// </summary>
		public static implicit operator bool( Object obj )
		{
			return !ReferenceEquals( obj, null );
		}
		
		/// <summary>
		/// This takes the GameObject out of the scene at once. Unity destroys at the end of the
		/// frame and also destroys a lone component, which this stub ignores.
		/// </summary>
		public static void Destroy( Object obj )
		{
			Engine.objects.Remove( obj as GameObject );
		}
	}
	
	public class GameObject : Object
	{
		public string tag = "Untagged";
		public Transform transform { get; private set; }
		internal List<Component> components = new List<Component>();
		
		public GameObject( string name )
		{
			this.name = name;
			Engine.objects.Add( this );
			transform = AddComponent<Transform>();
		}
		
		public Camera camera { get { return GetComponent<Camera>(); } }
		
		/// <summary>Awake runs at once, as in Unity.</summary>
		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			component.gameObject = this;
			components.Add( component );
			component.Call( "Awake", null );
			return component;
		}
		
		public T GetComponent<T>() where T : Component
		{
			return components.Find( component => component is T ) as T;
		}
		
		/// <summary>This object first, then its children depth first.</summary>
		public T GetComponentInChildren<T>() where T : Component
		{
			T found = GetComponent<T>();
			foreach( Transform child in transform.children )
			{
				if( found == null )
					found = child.gameObject.GetComponentInChildren<T>();
			}
			return found;
		}
		
		public void SendMessage( string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver )
		{
			if( !Receive( methodName, value, false ) && options == SendMessageOptions.RequireReceiver )
				NoReceiver( "SendMessage ", methodName, value );
		}
		
		public void SendMessage( string methodName, SendMessageOptions options )
		{
			SendMessage( methodName, null, options );
		}
		
		public void BroadcastMessage( string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver )
		{
			if( !Receive( methodName, value, true ) && options == SendMessageOptions.RequireReceiver )
				NoReceiver( "BroadcastMessage ", methodName, value );
		}
		
		bool Receive( string methodName, object value, bool children )
		{
			bool received = false;
			foreach( Component component in components.ToArray() )
				received |= component.Call( methodName, value );
			if( children )
			{
				foreach( Transform child in transform.children )
					received |= child.gameObject.Receive( methodName, value, true );
			}
			return received;
		}
		
		void NoReceiver( string call, string methodName, object value )
		{
			Debug.LogError( call + methodName + " has no receiver! (" + name + ( value == null ? "" : ", " + value ) + ")" );
		}
		
		public static GameObject Find( string name )
		{
			return Engine.objects.Find( o => o.name == name );
		}
		
		/// <summary>
		/// A tag that is not defined gives null here, unlike Unity, which throws.
		/// </summary>
		public static GameObject FindWithTag( string tag )
		{
			return Engine.objects.Find( o => o.tag == tag );
		}
		
		public static GameObject[] FindGameObjectsWithTag( string tag )
		{
			return Engine.objects.FindAll( o => o.tag == tag ).ToArray();
		}
	}
	
	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		
		public T GetComponent<T>() where T : Component
		{
			return gameObject.GetComponent<T>();
		}
		
		public T GetComponentInChildren<T>() where T : Component
		{
			return gameObject.GetComponentInChildren<T>();
		}
		
		public void SendMessage( string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver )
		{
			gameObject.SendMessage( methodName, value, options );
		}
		
		public void SendMessage( string methodName, SendMessageOptions options )
		{
			gameObject.SendMessage( methodName, options );
		}
		
		public void BroadcastMessage( string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver )
		{
			gameObject.BroadcastMessage( methodName, value, options );
		}
		
		/// <summary>Calls a MonoBehaviour's method by name, private ones too, with the value when it takes one.</summary>
		internal bool Call( string methodName, object value )
		{
			MethodInfo method = GetType().GetMethod( methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic );
			if( !( this is MonoBehaviour ) || method == null )
				return false;
			method.Invoke( this, method.GetParameters().Length == 0 ? null : new object[] { value } );
			return true;
		}
	}
	
	public class Behaviour : Component
	{
		public bool enabled = true;
	}
	
	public class MonoBehaviour : Behaviour
	{
		internal bool started;
		
		/// <summary>Runs the routine up to its first yield at once; Engine.Frame resumes it.</summary>
		public void StartCoroutine( IEnumerator routine )
		{
			Engine.Resume( routine );
		}
	}
	
	public class Transform : Component
	{
		public Vector3 position;
		public Vector3 localScale = Vector3.one;
		internal List<Transform> children = new List<Transform>();
		Transform parentTransform;
		
		public Transform parent
		{
			get { return parentTransform; }
			// Unlike Unity, the old parent keeps this child in its list, and a null parent throws.
			set { parentTransform = value; value.children.Add( this ); }
		}
		
		/// <summary>Moves along the local axes; with no rotation here, that is the world's.</summary>
		public void Translate( Vector3 translation )
		{
			position = position + translation;
		}
		
		public Transform GetChild( int index )
		{
			return children[index];
		}
	}
}
