using UnityEngine;

/// <summary>
/// A piece of music: plays, stops and pauses the AudioSource on its own object.
/// </summary>
public class Music : MonoBehaviour 
{
	public void Play()
	{
		GetComponent<AudioSource>().Play();
	}
	
	public void Stop()
	{
		GetComponent<AudioSource>().Stop();
	}
	
	public void Pause()
	{
		GetComponent<AudioSource>().Pause();
	}
}
