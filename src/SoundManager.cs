/*
 * Plays sounds given as AudioClips or as names that m_Parameters.GetCustomSound turns into clips.
 * Each sound plays on a fresh copy of the m_AudioShot prefab, which must carry an AudioSource, and
 * that copy is destroyed once the clip has finished unless it loops. The static methods forward to
 * m_Instance, set in Awake, so they work only once a SoundManager has woken. PlayAudio fires and
 * forgets, waiting out a delay in a coroutine; CreateAudio returns the created object and lets the
 * AudioSource handle the delay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SoundManager : MonoBehaviour
{
	public	static		SoundManager				m_Instance;
	public	DataSoundManager					m_Parameters;
	private				AudioSource					m_Source;
	public	GameObject		m_AudioShot;


	/// <summary>
	/// A delay of zero or less, including the default -1, plays at once.
	/// </summary>
	public static void	PlayAudio( string type ,float delay = -1, float volume = 1)			{ m_Instance.PlayOneShot( type, delay, volume);}
	public static void	PlayAudio( string type ,float delay = -1)							{ m_Instance.PlayOneShot( type, delay, 1);}
	public static void	PlayAudio( string type)												{ m_Instance.PlayOneShot( type, -1, 1);}

	public static GameObject 			CreateAudio( string type)								{ return m_Instance.CreateAudioShot( type);}
	public static GameObject 			CreateAudio( string clip, bool loop = false)			{ return m_Instance.CreateAudioShot( clip, -1, loop);}
	public static GameObject 			CreateAudio( string clip, float delay = -1, bool loop = false, Transform trans = null, bool addAudioController = true)
	{
			return m_Instance.CreateAudioShot( clip, delay, loop, trans, addAudioController);
	}
	public static GameObject 			CreateAudio( AudioClip clip, bool loop = false, Transform trans = null, bool addAudioController = true)
	{
			return m_Instance.CreateAudioShot( clip, -1, loop, trans, addAudioController);
	}

	public static AudioSource 			CreateAudioSource( string clip, bool loop = false, Transform trans = null)
	{
			return m_Instance.CreateAudioSourceShot( clip, -1, loop, trans);
	}

	// AudioClip Inizialization
	public static void PlayAudio( AudioClip clip, float delay = -1, float volume = 1)		{ m_Instance.PlayOneShot( clip, delay, volume);}
	public static GameObject CreateAudio( AudioClip clip, bool loop = false)				{ return m_Instance.CreateAudioShot( clip, delay : -1, loop : loop); }
	public static GameObject CreateAudio( AudioClip clip, float delay = -1,  bool loop = false, Transform trans = null)
	{
		return m_Instance.CreateAudioShot( clip, delay, loop, trans);

	}


	/// <summary>
	/// Turning off the game camera's AudioListener mutes what it hears; EnableMenuSounds does the
	/// same for the GUICamera child of App._Instance.
	/// </summary>
	public static void EnableGameSounds( bool value)
	{
		CameraControll.CallGetCamera().GetComponent<AudioListener>().enabled = value;
	}
	public static void EnableMenuSounds( bool value)
	{
		App._Instance.transform.Find( "GUICamera").GetComponent<AudioListener>().enabled = value;
	}

	public void Awake()
	{
		m_Instance = this;
		m_Source = GetComponent<AudioSource>();
	}


	
	#region Private Codding
	/// <summary>
	/// If the name yields no clip, the null check in the AudioClip overload plays nothing.
	/// </summary>
	private void PlayOneShot( string type ,float delay = -1, float volume = 1)				{ PlayOneShot( m_Parameters.GetCustomSound( type), delay, volume);}
	private void PlayOneShot( AudioClip clip ,float delay = -1, float volume = 1)			
	{
		if( clip == null)
		{
			return;
		}
		if( delay > 0)
		{
			StartCoroutine( DelayedAudio( clip, delay, volume));
		}
		else
		{
			Play( clip, volume);
		}
	}

	/// <summary>
	/// Plays at once under this manager's transform, with no delay, loop or AudioController, and is
	/// destroyed after the clip's length.
	/// </summary>
	private GameObject CreateAudioShot( string type)
	{
		GameObject obj = Instantiate( m_AudioShot, transform);

		obj.GetComponent<AudioSource>().clip = m_Parameters.GetCustomSound( type);
		obj.GetComponent<AudioSource>().Play();
		Destroy( obj, m_Parameters.GetCustomSound( type).length);
		return obj;
	}
	private GameObject	CreateAudioShot( string type, float delay = -1, bool loop = false, Transform trans = null, bool addAudioController = true)
	{
		return CreateAudioShot( m_Parameters.GetCustomSound( type), delay, loop, trans, addAudioController);
	}
	/// <summary>
	/// Returns null for a null clip. A non-looping shot lives for its length plus any positive
	/// delay: a 3 s clip delayed by 2 s is destroyed after 5 s, and with delay -1 after 3 s.
	/// Looping shots are never destroyed here, and with trans null the shot sits at the scene root.
	/// </summary>
	private GameObject	CreateAudioShot( AudioClip clip, float delay = -1, bool loop = false, Transform trans = null, bool addAudioController = true)			
	{
		if( clip == null)
		{
			return null;
		}
		GameObject obj = Instantiate( m_AudioShot, trans);
		obj.GetComponent<AudioSource>().clip = clip;
		if( delay > 0)
		{
			obj.GetComponent<AudioSource>().PlayDelayed( delay);	
		}
		else
		{
			obj.GetComponent<AudioSource>().Play();
		}
		obj.GetComponent<AudioSource>().loop = loop;
		if( addAudioController)
		{
			obj.AddComponent< AudioController>();
		}
		if( loop == false)
		{
			Destroy( obj, clip.length + (delay < 0 ? 0 : delay));
		}
		return obj;
	}

	private AudioSource	CreateAudioSourceShot( string type, float delay = -1, bool loop = false, Transform trans = null, bool addAudioController = true)
	{
		return CreateAudioShot( m_Parameters.GetCustomSound( type), delay, loop, trans, addAudioController).GetComponent<AudioSource>();
	}


	/// <summary>
	/// Runs as a coroutine on this manager, so the sound is lost if the manager's object is
	/// disabled or destroyed during the wait.
	/// </summary>
	private IEnumerator DelayedAudio( AudioClip clip ,  float delay ,  float volume )
	{
		yield return new WaitForSeconds( delay);
        Play( clip, volume);
	}
	/// <summary>
	/// Parentless one-shot at the given volume, destroyed after the clip's length.
	/// </summary>
	private void Play( AudioClip clip ,  float volume )
	{
		if( clip == null)
		{
			return;
		}
		GameObject obj = Instantiate( m_AudioShot, null);
		obj.GetComponent<AudioSource>().clip = clip;
		obj.GetComponent<AudioSource>().volume = volume;
		obj.GetComponent<AudioSource>().Play();
		Destroy( obj, clip.length);
	}
	#endregion
}
