// Stand-in for Unity's value types and enums (the engine is not rebuilt): the members this project calls.
using System;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;
		
		public Vector2( float x, float y )
		{
			this.x = x;
			this.y = y;
		}
	}
	
	public struct Vector3
	{
		public float x, y, z;
		
		public Vector3( float x, float y, float z )
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}
		
		public static Vector3 zero { get { return new Vector3( 0, 0, 0 ); } }
		public static Vector3 one { get { return new Vector3( 1, 1, 1 ); } }
		public static Vector3 left { get { return new Vector3( -1, 0, 0 ); } }
		public static Vector3 right { get { return new Vector3( 1, 0, 0 ); } }
		
		public static Vector3 operator +( Vector3 a, Vector3 b ) { return new Vector3( a.x + b.x, a.y + b.y, a.z + b.z ); }
		public static Vector3 operator -( Vector3 a, Vector3 b ) { return new Vector3( a.x - b.x, a.y - b.y, a.z - b.z ); }
		public static Vector3 operator *( Vector3 a, float d ) { return new Vector3( a.x * d, a.y * d, a.z * d ); }
		/// <summary>
		/// Exact comparison, unlike Unity, whose Vector3 == counts vectors within a tiny distance
		/// of each other as equal.
		/// </summary>
		public static bool operator ==( Vector3 a, Vector3 b ) { return a.x == b.x && a.y == b.y && a.z == b.z; }
		public static bool operator !=( Vector3 a, Vector3 b ) { return !( a == b ); }
		public override bool Equals( object other ) { return other is Vector3 && this == (Vector3)other; }
		public override int GetHashCode() { return HashCode.Combine( x, y, z ); }
	}
	
	public struct Color
	{
		public float r, g, b, a;
		
		public Color( float r, float g, float b, float a )
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}
		
		public static Color white { get { return new Color( 1, 1, 1, 1 ); } }
		public static Color red { get { return new Color( 1, 0, 0, 1 ); } }
		
		public override string ToString()
		{
			return string.Format( "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a );
		}
	}
	
	public static class Mathf
	{
		public static int FloorToInt( float f ) { return (int)Math.Floor( f ); }
	}
	
	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}
	
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	
	public enum KeyCode { Space, H, J }
	
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
	
	public enum LogType { Error, Assert, Warning, Log, Exception }
	
	[AttributeUsage( AttributeTargets.Field )]
	public class HideInInspector : Attribute
	{
	}
	
	public class WaitForSeconds
	{
		internal float seconds;
		
		public WaitForSeconds( float seconds )
		{
			this.seconds = seconds;
		}
	}
}
