using UnityEngine;

/// <summary>
/// Plays clips from Resources, each on its own object named "Audio: " + path. A loop lasts across
/// scene loads; a one-shot is removed once its clip ends.
/// </summary>
public class SoundManager
{
	private static SoundManager sharedInstance;

	public static SoundManager SharedInstance
	{
		get
		{
			if (sharedInstance == null)
			{
				sharedInstance = new SoundManager();
			}
			return sharedInstance;
		}
	}

	public AudioSource PlayClip(string path, float volume = 1.0f, bool loop = false)
	{
		GameObject ptrAudioObject = new GameObject("Audio: " + path);
		AudioSource source = ptrAudioObject.AddComponent<AudioSource>();
		source.clip = Resources.Load(path) as AudioClip;
		source.volume = volume;
		source.loop = loop;
		source.Play();

		if (loop)
		{
			Object.DontDestroyOnLoad(ptrAudioObject);
		}
		else
		{
			Object.Destroy(ptrAudioObject, source.clip.length);
		}
		return source;
	}
}
