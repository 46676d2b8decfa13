/*
 * Plays all game audio from one singleton that survives scene loads. Awake builds six AudioSources
 * on its own GameObject, one per channel, and the public play methods send clips onto those
 * channels. Sound effects go through playSoundEffect, which cuts whatever the channel was playing
 * and starts the new clip only when LevelManager reports effects on. Background music follows
 * LevelManager's music setting instead.
 */
using UnityEngine;
using UnityEngine.Audio;

public class MusicController : MonoBehaviour 
{
	/// <summary>
	/// Set by the first instance to wake; later copies destroy themselves, so callers always reach
	/// the surviving one.
	/// </summary>
	public static MusicController Instance;

	AudioSource bgMusic;
	AudioSource shotsAudioSource;
	AudioSource levelAudioSource;
	AudioSource targetAudioSource;
	AudioSource uiAudioSource;
	AudioSource timerAudioSource;



	[SerializeField] private AudioClip bgMusicClip;
	[SerializeField] private AudioClip clickClip;
	[SerializeField] private AudioClip changeDirClip;

	[SerializeField] private AudioClip levelFailClip;
	[SerializeField] private AudioClip levelSuccessClip;

	[SerializeField] private AudioClip shotFailClip;
	[SerializeField] private AudioClip shotSuccessClip;

	[SerializeField] private AudioClip useUndoClip;

	[SerializeField] private AudioClip timerNormalClip;
	[SerializeField] private AudioClip timerFastClip;

	[SerializeField] private AudioClip rankOneSecondClip;

	void Awake()
	{
		//only one instance of this object is allowed
		if(Instance)
		{
			// The return matters because Destroy only takes effect at the end of the frame;
			// without it this copy would still overwrite Instance and add its sources.
			Destroy(this.gameObject);
			return;
		}

		Instance = this;
		DontDestroyOnLoad(this.gameObject);

		// Only bgMusic keeps the clip given here, since playSoundEffect swaps in its own clip
		// before each effect plays.
		bgMusic = addAudioSource(bgMusicClip, true, false, 0.6f);
		shotsAudioSource = addAudioSource(shotSuccessClip, false, false, 0.8f);
		levelAudioSource = addAudioSource(levelSuccessClip, false, false, 0.8f);
		targetAudioSource = addAudioSource(changeDirClip, false, false, 0.7f);
		uiAudioSource = addAudioSource(clickClip, false, false, 0.6f);
		// This channel loops, so any clip played on it, rankOneSecondClip included, repeats until
		// stopTimerEffects runs or another timer clip replaces it.
		timerAudioSource = addAudioSource(timerNormalClip, true, false, 0.7f);
	}

	AudioSource addAudioSource(AudioClip clip, bool loop, bool playAwake, float vol)
	{
		AudioSource ret = gameObject.AddComponent<AudioSource>();
		ret.clip 		= clip;
		ret.loop 		= loop;
		ret.playOnAwake = playAwake;
		ret.volume 		= vol;

		return ret;
	}
		
	/// <summary>
	/// Makes initBgMusic apply the music setting only once per run; later toggles must call play or
	/// stop directly.
	/// </summary>
	bool isInited = false;

	public void initBgMusic()
	{
		if (isInited) { return; }
		isInited = true;

		if (LevelManager.Instance.musicOn()) {
			playBgMusic();
		} else {
			stopBgMusic();
		}
	}

	public void playBgMusic()
	{
		if (!bgMusic.isPlaying)
		bgMusic.Play();
	}

	public void stopBgMusic()
	{
		if (bgMusic.isPlaying)
		bgMusic.Stop();
	}

	public void pauseBgMusic()
	{
		// With music off nothing is paused, so unPauseBgMusic has nothing to resume either.
		if (LevelManager.Instance.musicOn() && bgMusic.isPlaying)
		bgMusic.Pause();
	}

	public void unPauseBgMusic()
	{
		if (LevelManager.Instance.musicOn())
		bgMusic.UnPause();
	}

	public void setVolumeBgMusic(float volume)
	{
		bgMusic.volume = volume;
	}

	public void stopTimerEffects()
	{
		if (timerAudioSource.isPlaying)
			timerAudioSource.Stop();
	}

	void playSoundEffect(AudioSource audioSource, AudioClip soundToPlay)
	{
		// Stopping first means a new effect cuts the last one on a shared channel, for example an
		// undo sound cutting a click on uiAudioSource; with effects off the channel is still
		// silenced.
		if (audioSource.isPlaying) { audioSource.Stop(); }
			
		if (LevelManager.Instance.soundEffectsOn()) {
			audioSource.clip = soundToPlay;
			audioSource.Play();
		}
	}

	public void playClickClip()
	{
		playSoundEffect(uiAudioSource, clickClip);
	}

	public void playUseUndoClip()
	{
		playSoundEffect(uiAudioSource, useUndoClip);
	}

	public void playShotSuccessClip()
	{
		playSoundEffect(shotsAudioSource, shotSuccessClip);
	}

	public void playShotFailClip()
	{
		playSoundEffect(shotsAudioSource, shotFailClip);
	}

	public void playLevelSuccessClip()
	{
		playSoundEffect(levelAudioSource, levelSuccessClip);
	}

	public void playLevelFailClip()
	{
		playSoundEffect(levelAudioSource, levelFailClip);
	}

	public void playChangeDirClip()
	{
		playSoundEffect(targetAudioSource, changeDirClip);
	}

	public void playRankOneSecondClip()
	{
		playSoundEffect(timerAudioSource, rankOneSecondClip);
	}

	public void playTimerNormalClip()
	{
		playSoundEffect(timerAudioSource, timerNormalClip);
	}

	public void playTimerFastClip()
	{
		playSoundEffect(timerAudioSource, timerFastClip);
	}

}
