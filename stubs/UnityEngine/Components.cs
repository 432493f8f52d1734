// Stand-in for Unity's built-in components (the engine is not rebuilt): nothing is drawn or heard,
// the state a renderer or the sound device would use is kept.
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float orthographicSize = 5;
		
		/// <summary>Orthographic: the camera's position is the screen's centre, orthographicSize half its height.</summary>
		public Vector3 WorldToScreenPoint( Vector3 position )
		{
			Vector3 offset = position - transform.position;
			float pixels = Screen.height / 2f / orthographicSize;
			return new Vector3( Screen.width / 2f + offset.x * pixels, Screen.height / 2f + offset.y * pixels, offset.z );
		}
	}
	
	public class Light : Behaviour
	{
		public Color color = Color.white;
	}
	
	public class Renderer : Component
	{
		public bool enabled = true;
	}
	
	public class MeshRenderer : Renderer
	{
	}
	
	public class SkinnedMeshRenderer : Renderer
	{
	}
	
	public class AudioSource : Behaviour
	{
		public bool isPlaying;
		
		public void Play()
		{
			isPlaying = true;
		}
		
		public void Stop()
		{
			isPlaying = false;
		}
		
		public void Pause()
		{
			isPlaying = false;
		}
		
		public void PlayOneShot( AudioClip clip )
		{
		}
	}
	
	public class AudioClip : Object
	{
	}
	
	public class Material : Object
	{
	}
}
