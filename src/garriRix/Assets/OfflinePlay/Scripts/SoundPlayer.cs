/*
 * Plays one-shot clips through a static entry point backed by the most recently awakened instance.
 * A mute flag is stored in PlayerPrefs and applied to that instance's AudioSource on Awake and on
 * each set.
 */
using UnityEngine;

public class SoundPlayer : MonoBehaviour
{
	private const string MUTE_KEY = "_SOUND_PLAYER_MUTE";


	private static SoundPlayer _instance;
	private AudioSource _audio;


	private void Awake()
	{
		// The last instance to wake replaces any earlier one; before any Awake, PlaySound does
		// nothing.
		_instance = this;
		_audio = GetComponent<AudioSource>();
		if (_audio == null) {
			_audio = gameObject.AddComponent<AudioSource>();
		}
		_audio.mute = Mute;
	}


	/// <summary>
	/// 播放一段音频
	/// </summary>
	public static void PlaySound(SoundData sound)
	{
		if (sound != null && sound.clip != null) {
			if (_instance != null) {
				_instance._audio.PlayOneShot(sound.clip, sound.volumn);
			}
		}
	}

	/// <summary>
	/// 静音开关
	/// </summary>
	public static bool Mute
	{
		get
		{
			// A missing key reads as not muted; a stored value reads as muted when it is not zero.
			if (PlayerPrefs.HasKey(MUTE_KEY)) {
				try {
					return PlayerPrefs.GetInt(MUTE_KEY) != 0;
				} catch {

				}
			}
			return false;
		}
		set
		{
			if (value) {
				PlayerPrefs.SetInt(MUTE_KEY, 1);
			} else {
				PlayerPrefs.SetInt(MUTE_KEY, 0);
			}
			if (_instance != null) {
				_instance._audio.mute = value;
			}
		}
	}
}
