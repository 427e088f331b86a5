using UnityEngine;

/// <summary>
/// One playing sound: an AudioSource on its own object, named after its clip. Effects go away when
/// the clip ends; music stays until FadeOut brings it to 0.
/// </summary>
public class GameSound : MonoBehaviour
{
	private AudioSource source;

	private bool fading;
	private float fadeFrom;
	private float fadeTo;
	private float fadeStart;
	private float fadeDuration;

	public static GameSound PlayFX(AudioClip clip)
	{
		return PlayFX(clip, false, false);
	}

	/// <summary>
	/// Without overlap an effect whose clip is still playing is not started again.
	/// Null when sound is off or there is no clip.
	/// </summary>
	public static GameSound PlayFX(AudioClip clip, bool loop, bool overlap)
	{
		if (!GameSettings.SoundEnable || clip == null)
		{
			return null;
		}
		if (!overlap)
		{
			foreach (GameSound s in FindObjectsOfType<GameSound>())
			{
				if (s.source.clip == clip && s.source.isPlaying)
				{
					return s;
				}
			}
		}
		GameSound sound = Create(clip, loop);
		if (!loop)
		{
			Destroy(sound.gameObject, clip.length);
		}
		return sound;
	}

	/// <summary>
	/// Music loops unless told otherwise. Null when music is off or there is no clip.
	/// </summary>
	public static GameSound PlayMusic(AudioClip clip, bool loop = true)
	{
		if (!GameSettings.MusicEnable || clip == null)
		{
			return null;
		}
		return Create(clip, loop);
	}

	private static GameSound Create(AudioClip clip, bool loop)
	{
		GameObject go = new GameObject(clip.name);
		GameSound sound = go.AddComponent<GameSound>();
		sound.source = go.AddComponent<AudioSource>();
		sound.source.clip = clip;
		sound.source.loop = loop;
		sound.source.volume = 1f;
		sound.source.Play();
		return sound;
	}

	// volume 0 -> 1 over time seconds
	public void FadeIn(float time)
	{
		source.volume = 0f;
		Fade(1f, time);
	}

	// volume -> 0 over time seconds, then the sound stops and is destroyed
	public void FadeOut(float time)
	{
		Fade(0f, time);
	}

	private void Fade(float to, float time)
	{
		fading = true;
		fadeFrom = source.volume;
		fadeTo = to;
		fadeStart = Time.time;
		fadeDuration = time;
		if (time <= 0f)
		{
			Update();
		}
	}

	void Update()
	{
		if (!fading)
		{
			return;
		}
		float t = fadeDuration > 0f ? Mathf.Clamp((Time.time - fadeStart) / fadeDuration, 0f, 1f) : 1f;
		source.volume = fadeFrom + (fadeTo - fadeFrom) * t;
		if (t >= 1f)
		{
			fading = false;
			if (fadeTo <= 0f)
			{
				source.Stop();
				Destroy(gameObject);
			}
		}
	}
}
