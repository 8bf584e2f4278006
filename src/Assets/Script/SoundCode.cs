/*
 * Plays music and sound effects through five scene AudioSources found under System: one for
 * background music and four for effects. Start caches those objects and copies the inspector clips
 * into static arrays, so the static play, stop and volume methods can be called by index from
 * anywhere once Start has run. Effects played with count_use rotate across three sources so that
 * up to three can overlap, while the fourth source plays the others. bgm_index holds the track
 * last started by playBGM, and -1 before any play or after stopBGM.
 */
using UnityEngine;

[System.Serializable]
public class SoundCode : MonoBehaviour
{
	/// <summary>
	/// These are set in the inspector; Start copies indices 0 to 2 of bgmClip and 0 to 20 of seClip
	/// into the static arrays.
	/// </summary>
	public AudioClip[] bgmClip = new AudioClip[8];
	public AudioClip[] seClip = new AudioClip[24];

	/// <summary>
	/// The play methods read these arrays; any slot that Start does not fill stays null.
	/// </summary>
	public static AudioClip[] audioClipBgm = new AudioClip[8];
	public static AudioClip[] audioClipSe = new AudioClip[32];
	public static GameObject objectSoundBGM;
	public static GameObject objectSoundSE0;
	public static GameObject objectSoundSE1;
	public static GameObject objectSoundSE2;
	public static GameObject objectSoundSE3;
	public static int bgm_index = -1;
	/// <summary>
	/// Index of the next counted effect source; it always stays in the range 0 to 2.
	/// </summary>
	public static int se_count = 0;

	public virtual void Start()
	{
		objectSoundBGM = GameObject.Find("System/AudioBGM");
		objectSoundSE0 = GameObject.Find("System/AudioSE0");
		objectSoundSE1 = GameObject.Find("System/AudioSE1");
		objectSoundSE2 = GameObject.Find("System/AudioSE2");
		objectSoundSE3 = GameObject.Find("System/AudioSE3");

		// Object.Instantiate creates a separate clip object for each slot, so the static arrays do
		// not refer to the inspector assets directly.
		audioClipBgm[0] = Object.Instantiate(bgmClip[0]) as AudioClip;
		audioClipBgm[1] = Object.Instantiate(bgmClip[1]) as AudioClip;
		audioClipBgm[2] = Object.Instantiate(bgmClip[2]) as AudioClip;

		audioClipSe[0] = Object.Instantiate(seClip[0]) as AudioClip;
		audioClipSe[1] = Object.Instantiate(seClip[1]) as AudioClip;
		audioClipSe[2] = Object.Instantiate(seClip[2]) as AudioClip;
		audioClipSe[3] = Object.Instantiate(seClip[3]) as AudioClip;
		audioClipSe[4] = Object.Instantiate(seClip[4]) as AudioClip;
		audioClipSe[5] = Object.Instantiate(seClip[5]) as AudioClip;
		audioClipSe[6] = Object.Instantiate(seClip[6]) as AudioClip;
		audioClipSe[7] = Object.Instantiate(seClip[7]) as AudioClip;
		audioClipSe[8] = Object.Instantiate(seClip[8]) as AudioClip;
		audioClipSe[9] = Object.Instantiate(seClip[9]) as AudioClip;
		audioClipSe[10] = Object.Instantiate(seClip[10]) as AudioClip;
		audioClipSe[11] = Object.Instantiate(seClip[11]) as AudioClip;
		audioClipSe[12] = Object.Instantiate(seClip[12]) as AudioClip;
		audioClipSe[13] = Object.Instantiate(seClip[13]) as AudioClip;
		audioClipSe[14] = Object.Instantiate(seClip[14]) as AudioClip;
		audioClipSe[15] = Object.Instantiate(seClip[15]) as AudioClip;
		audioClipSe[16] = Object.Instantiate(seClip[16]) as AudioClip;
		audioClipSe[17] = Object.Instantiate(seClip[17]) as AudioClip;
		audioClipSe[18] = Object.Instantiate(seClip[18]) as AudioClip;
		audioClipSe[19] = Object.Instantiate(seClip[19]) as AudioClip;
		audioClipSe[20] = Object.Instantiate(seClip[20]) as AudioClip;
	}

	/// <summary>
	/// The single BGM source holds one clip, so this replaces whatever track was playing before.
	/// </summary>
	public static void playBGM(int num , bool loop_flag)
	{
		AudioSource audioAccess = null;

		audioAccess = objectSoundBGM.GetComponent(typeof(AudioSource)) as AudioSource;
		audioAccess.clip = audioClipBgm[num];
		audioAccess.loop = loop_flag;
		audioAccess.Play();

		bgm_index = num;
	}

	public static void stopBGM()
	{
		AudioSource audioAccess = null;

		audioAccess = objectSoundBGM.GetComponent(typeof(AudioSource)) as AudioSource;
		audioAccess.Stop();

		bgm_index = -1;
	}

	public static int checkBGM()
	{
		return bgm_index;
	}

	public static void playSE(int num , bool count_use)
	{
		AudioSource audioAccess = null;

		if(count_use)
		{
			// Example: with se_count at 2, SE2 is chosen, the count goes to 3 and wraps to 0, so
			// the next counted call reuses SE0 and restarts it even if its sound is still playing.
			if(se_count == 0) audioAccess = objectSoundSE0.GetComponent(typeof(AudioSource)) as AudioSource;
			if(se_count == 1) audioAccess = objectSoundSE1.GetComponent(typeof(AudioSource)) as AudioSource;
			if(se_count == 2) audioAccess = objectSoundSE2.GetComponent(typeof(AudioSource)) as AudioSource;
			se_count++;
			if(se_count >= 3) se_count = 0;
		}
		else audioAccess = objectSoundSE3.GetComponent(typeof(AudioSource)) as AudioSource;

		audioAccess.clip = audioClipSe[num];
		// Effects never loop, whatever the caller passes, so each one ends by itself.
		audioAccess.loop = false;
		audioAccess.Play();
	}

	public static void stopSE()
	{
		AudioSource audioAccess = null;
		
		// Stops all four effect sources but leaves se_count unchanged, so the rotation continues
		// from where it was.
		audioAccess = objectSoundSE0.GetComponent(typeof(AudioSource)) as AudioSource;
		audioAccess.Stop();
		audioAccess = objectSoundSE1.GetComponent(typeof(AudioSource)) as AudioSource;
		audioAccess.Stop();
		audioAccess = objectSoundSE2.GetComponent(typeof(AudioSource)) as AudioSource;
		audioAccess.Stop();
		audioAccess = objectSoundSE3.GetComponent(typeof(AudioSource)) as AudioSource;
		audioAccess.Stop();
	}

	public static void setBGMVolume(float data)
	{
		AudioSource audioAccess = null;
		
		audioAccess = objectSoundBGM.GetComponent(typeof(AudioSource)) as AudioSource;
		audioAccess.volume = data;
	}

	/// <summary>
	/// Sets the same volume on all four effect sources; the music volume is set separately by
	/// setBGMVolume.
	/// </summary>
	public static void setSEVolume(float data)
	{
		AudioSource audioAccess = null;
		AudioSource audioAccess1 = null;
		AudioSource audioAccess2 = null;
		AudioSource audioAccess3 = null;

		audioAccess = objectSoundSE0.GetComponent(typeof(AudioSource)) as AudioSource;
		audioAccess1 = objectSoundSE1.GetComponent(typeof(AudioSource)) as AudioSource;
		audioAccess2 = objectSoundSE2.GetComponent(typeof(AudioSource)) as AudioSource;
		audioAccess3 = objectSoundSE3.GetComponent(typeof(AudioSource)) as AudioSource;

		audioAccess.volume = data;
		audioAccess1.volume = data;
		audioAccess2.volume = data;
		audioAccess3.volume = data;
	}

	/// <summary>
	/// Changes pitch on the BGM source only; the effect sources keep their own pitch.
	/// </summary>
	public static void setBGMPitch(float data)
	{
		AudioSource audioAccess = null;
		
		audioAccess = objectSoundBGM.GetComponent(typeof(AudioSource)) as AudioSource;
		audioAccess.pitch = data;
	}

	public virtual void Main()
	{
	}
}
