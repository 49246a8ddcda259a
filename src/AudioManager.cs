/*
 * Plays sound effects and background music from clips set up in the inspector. Each
 * AudioClipEntity pairs an id with a clip and a per-clip volume factor, and DoAwake puts the sound
 * and music lists into one id-keyed dictionary. Sounds borrow pooled AudioSources and return them
 * after the clip length. All music goes through a single source, driven by one coroutine at a time
 * (musicCoroutine) that loops a track with fade-in, wait and fade-out. Volumes are the entity
 * factor times the player setting divided by 100. Update records scene names in historylevels, and
 * PlayingMusic reads the previous entry from it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
namespace TimeManagerEngine
{

	[Serializable]
	public class AudioClipEntity
	{
		#region Instance

		[SerializeField]
		private AudioClipId id;

		[SerializeField]
		private AudioClip targetAudioClip;

        /// <summary>
        /// This is multiplied with the player's volume setting; 1.0 plays the clip at the full
        /// player level.
        /// </summary>
        [SerializeField]
        private float volume = 1.0f;

		#endregion //Instance



		#region Getters

		public AudioClipId Id
		{
			get { return id; }
		}

		public AudioClip TargetAudioClip
		{
			get { return targetAudioClip; }
		}

	    public float Volume
	    {
	        get { return volume; }
	    }

		#endregion //Getters
	}

	public class AudioManager : wqGlobalSingletonBehaviour<AudioManager> 
	{
		#region Instance

		[SerializeField]
		private List<AudioClipEntity> soundAudioClipEntities;

		[SerializeField]
		private List<AudioClipEntity> musicAudioClipEntities;

		[SerializeField]
		private List<AudioClipId> gameMusicIds;

		/// <summary>
		/// These are idle sound sources. PlaySound takes the first one or creates one when the pool
		/// is empty, and MakeSoundAudioSourceFree puts it back, so the pool grows to the peak
		/// number of simultaneous sounds.
		/// </summary>
		private List<AudioSource> freeSoundSources = new List<AudioSource>();
		
		private AudioSource musicSource;

		/// <summary>
		/// Sound and music ids share this single map. Because Dictionary.Add throws on a repeated
		/// key, an id listed twice, or in both lists, makes DoAwake throw.
		/// </summary>
		private Dictionary<AudioClipId, AudioClipEntity> cachedAudioClipEntities;
		/// <summary>
		/// This is null until the first track starts. PlayMusic compares its Id to skip restarting
		/// a track, and the fades and UpdateMusic read its Volume.
		/// </summary>
		private AudioClipEntity currentPlayingMusicClip;

		#endregion //Instance


		#region Constants

		/// <summary>
		/// With the minimum and maximum both 1, each round of PlayingGameMusic keeps exactly one
		/// randomly chosen clip.
		/// </summary>
		private const int MIN_MUSIC_CLIPS_IN_ROW = 1;
		private const int MAX_MUSIC_CLIPS_IN_ROW = 1;
		private const int SILENCE_TIME_SECONDS = 0;

		/// <summary>
		/// Each track waits its length minus two fades. For example, a 120 s clip has a 1 s
		/// fade-in, a 118 s wait and a 1 s fade-out, about 120 s in all.
		/// </summary>
		private const float FADE_TIME_SECONDS = 1f;

		#endregion //Constants


		#region Unity Lifecycle

		/// <summary>
		/// This runs on the player's music volume event and rescales the playing track. For
		/// example, MusicVolume 50 and Volume 0.8 give 0.4. Nothing changes before any track has
		/// started.
		/// </summary>
		public void UpdateMusic()
		{
		    if (currentPlayingMusicClip != null)
		    {
                musicSource.volume = (Player.Instance.MusicVolume / 100.0f) * (currentPlayingMusicClip.Volume);		        
		    }
		}

		/// <summary>
		/// The music source exists before any PlayMusic call can reach it. The two seeded history
		/// entries let Update read the last entry and PlayingMusic read Count - 2 without going out
		/// of range.
		/// </summary>
		public override void DoAwake()
		{
			base.DoAwake();
            Player.I.event_music_volume_changed += UpdateMusic;
			gameObject.AddComponent<AudioListener>();
			musicSource = CreateNewAudioSource();
			cachedAudioClipEntities = new Dictionary<AudioClipId, AudioClipEntity>();

			if(soundAudioClipEntities != null)
			    foreach (var audioClipEntity in soundAudioClipEntities)
			    {
				    cachedAudioClipEntities.Add(audioClipEntity.Id, audioClipEntity);
                }
			
			if(musicAudioClipEntities != null)
			    foreach (var audioClipEntity in musicAudioClipEntities)
			    {
				    cachedAudioClipEntities.Add(audioClipEntity.Id, audioClipEntity);
			    }

			
            historylevels.Add("first");
            historylevels.Add("two");
		} // void DoAwake()

        void Update()
        {
            // A scene name is appended only when it differs from the last entry, so it is added
            // once per visit. For example, loading MainMenu turns [first, two] into [first, two,
            // MainMenu].
            if( Application.loadedLevelName !=  historylevels[historylevels.Count - 1])
            {
                historylevels.Add(Application.loadedLevelName);             
            }           
        }
		#endregion


		#region Private Methods

		private AudioSource CreateNewAudioSource()
		{
			AudioSource newSource = gameObject.AddComponent<AudioSource>();

			newSource.loop = false;

			return newSource;
		} // AudioSource CreateNewAudioSource()

		#endregion //Private Methods


		#region Public Methods

		public void PlaySound(AudioClipId soundId, float delay = 0f)
		{
			// A nonzero delay reschedules the call through PlaySoundDelayed, which calls back here
			// with 0.
			if(!delay.Equals(0f))
			{
				StartCoroutine(PlaySoundDelayed(soundId, delay));
				return;
			}
			
			if(freeSoundSources.Count == 0)
				freeSoundSources.Add(CreateNewAudioSource());

			AudioSource source = freeSoundSources[0];
			freeSoundSources.Remove(source);

			if(!cachedAudioClipEntities.ContainsKey(soundId))
				return;

			source.clip = cachedAudioClipEntities[soundId].TargetAudioClip;
			// For example, Volume 1 and SoundVolume 80 give a source volume of 0.8.
			source.volume = cachedAudioClipEntities[soundId].Volume * (Player.Instance.SoundVolume / 100f);
			source.Play();
			// The source is stopped and returned to the pool after the clip's length in seconds.
			StartCoroutine(MakeSoundAudioSourceFree(source, cachedAudioClipEntities[soundId].TargetAudioClip.length));
		} // void PlaySound(AudioClipId soundId)


		/// <summary>
		/// Only one music coroutine runs at a time: the running one is stopped and its handle
		/// replaced by the new one.
		/// </summary>
		public void PlayMusic(AudioClipId musicId)
		{
			// A request for the track that is playing lets it go on (the menu and the map after
			// each other, a level after a level of the same pack).
			if(currentPlayingMusicClip != null && currentPlayingMusicClip.Id == musicId)
				return;

			if(musicCoroutine != null)
				StopCoroutine(musicCoroutine);

			musicCoroutine = StartCoroutine(PlayingMusic(musicId));
		} // void PlayMusic(AudioClipId musicId)

		public void PauseMusic()
		{
			if(musicSource.isPlaying)
				musicSource.Pause();
		} // void PauseMusic()

		public void ResumeMusic()
		{
			if(musicSource.clip != null && !musicSource.isPlaying)
				musicSource.Play();
		} // void ResumeMusic()

		#endregion //Public Methods



		#region Coroutines

		private IEnumerator MakeSoundAudioSourceFree(AudioSource source, float delay)
		{
			yield return new WaitForSeconds(delay);

			source.Stop();
			freeSoundSources.Add(source);
		} // IEnumerator MakeSoundAudioSourceFree(AudioSource source, float delay)

		private IEnumerator PlaySoundDelayed(AudioClipId soundId, float delay)
		{
			yield return new WaitForSeconds(delay);

			PlaySound(soundId, 0f);
		} // IEnumerator PlaySoundDelayed(AudioClipId soundId, float delay)


		/// <summary>
		/// This handle lets PlayMusic and PlayingGameMusic stop the running music loop.
		/// </summary>
		private Coroutine musicCoroutine;

		/// <summary>
		/// PlayPackMusic writes the scene name here; it is serialized, so it shows in the
		/// inspector.
		/// </summary>
		[SerializeField]
		private string lastlevel = string.Empty;

		/// <summary>
		/// Each branch stops the game-music loop if its flag is set, fades out any current track,
		/// and then loops forever on musicId: assign the clip, start at volume 0, fade in, wait and
		/// fade out. Because every loop is endless, only the first branch whose scene test matches
		/// ever runs.
		/// </summary>
		private IEnumerator PlayingMusic(AudioClipId musicId)
		{
            // historylevels[Count - 2] is the scene visited before the current one, as recorded by
            // Update.
            if (Application.loadedLevelName == "Game_temp")
            {
                if (historylevels[historylevels.Count - 2] != "MainMenu" || historylevels[historylevels.Count - 2] != "MetaMap")
                {
                    if (gameMusicPlayingNow)
                    {
                        StopCoroutine("PlayingGameMusic");
                        gameMusicPlayingNow = false;
                    }
                    if (currentPlayingMusicClip != null)
                        yield return StartCoroutine(MusicFadeOut());
                    while (true)
                    {
                        if (cachedAudioClipEntities.ContainsKey(musicId))
                        {
                            currentPlayingMusicClip = cachedAudioClipEntities[musicId];

                            musicSource.clip = currentPlayingMusicClip.TargetAudioClip;
                            musicSource.volume = 0;
                            musicSource.Play();
                        }
                        yield return StartCoroutine(MusicFadeIn());
                        yield return new WaitForSeconds(currentPlayingMusicClip.TargetAudioClip.length - 2f * FADE_TIME_SECONDS);
                        yield return StartCoroutine(MusicFadeOut());
                    }
                }
            }

            // The menu takes this branch only when the previous scene was not MetaMap.
            if (Application.loadedLevelName == "MainMenu" && historylevels[historylevels.Count - 2] != "MetaMap")
            {
                if (gameMusicPlayingNow)
                {
                    StopCoroutine("PlayingGameMusic");
                    gameMusicPlayingNow = false;
                }
                if (currentPlayingMusicClip != null)
                    yield return StartCoroutine(MusicFadeOut());
                while (true)
                {
                    if (cachedAudioClipEntities.ContainsKey(musicId))
                    {
                        currentPlayingMusicClip = cachedAudioClipEntities[musicId];

                        musicSource.clip = currentPlayingMusicClip.TargetAudioClip;
                        musicSource.volume = 0;
                        musicSource.Play();
                    }
                    yield return StartCoroutine(MusicFadeIn());
                    yield return new WaitForSeconds(currentPlayingMusicClip.TargetAudioClip.length - 2f * FADE_TIME_SECONDS);
                    yield return StartCoroutine(MusicFadeOut());
                }
            }

			// Every other scene (the map, the menu after a level or the map, the comics) plays its
			// track the same way.
			{
				if(gameMusicPlayingNow)
				{
					StopCoroutine("PlayingGameMusic");
					gameMusicPlayingNow = false;
				}

				if(currentPlayingMusicClip != null)
					yield return StartCoroutine(MusicFadeOut());
				
				while (true)
				{
					if(cachedAudioClipEntities.ContainsKey(musicId))
					{
						currentPlayingMusicClip = cachedAudioClipEntities[musicId];
						
						musicSource.clip = currentPlayingMusicClip.TargetAudioClip;
						musicSource.volume = 0;
						musicSource.Play();
					}

					yield return StartCoroutine(MusicFadeIn());
					yield return new WaitForSeconds(currentPlayingMusicClip.TargetAudioClip.length - 2f * FADE_TIME_SECONDS);
					yield return StartCoroutine(MusicFadeOut());
				}
			}
		}

		#region Gameplay

		/// <summary>
		/// PlayingGameMusic sets this flag, and each branch of PlayingMusic clears it after
		/// stopping that loop by name.
		/// </summary>
		private bool gameMusicPlayingNow = false;

		/// <summary>
		/// This delegates to PlayPackMusic, so the track is chosen by the current level.
		/// </summary>
		public void PlayGameMusic()
		{
            PlayPackMusic();
		} // void PlayGameMusic()

		/// <summary>
		/// The method returns at once if already running. Otherwise it stops and fades out the
		/// current music loop. Each round copies gameMusicIds, trims the copy at random to
		/// targetClipsCount, and plays the remaining clips in order. Every id must be in the cache,
		/// or the indexer throws KeyNotFoundException. The loop ends if gameMusicIds is null.
		/// </summary>
		private IEnumerator PlayingGameMusic()
		{
            
			if (gameMusicPlayingNow)
				yield break;
            
			if (musicCoroutine != null)
			{
				StopCoroutine(musicCoroutine);

				yield return StartCoroutine(MusicFadeOut());

				musicCoroutine = null;
			}
			
			gameMusicPlayingNow = true;

			while (true)
			{
				var goingPlayMusicClips = new List<AudioClipId>();
                if (gameMusicIds == null)
                    yield break;
				foreach(var clipId in gameMusicIds)
					goingPlayMusicClips.Add(clipId);

				int targetClipsCount = UnityEngine.Random.Range(MIN_MUSIC_CLIPS_IN_ROW, 
					                       MAX_MUSIC_CLIPS_IN_ROW + 1);

				// For example, [a, b, c] with a target of 1 loses random entries until one clip is
				// left.
				while(goingPlayMusicClips.Count > targetClipsCount)
					goingPlayMusicClips.RemoveAt(UnityEngine.Random.Range(0, goingPlayMusicClips.Count));

				foreach(var musicClip in goingPlayMusicClips)
				{
					currentPlayingMusicClip = cachedAudioClipEntities[musicClip];

					musicSource.clip = currentPlayingMusicClip.TargetAudioClip;
					musicSource.volume = 0;
					musicSource.Play();

					yield return StartCoroutine(MusicFadeIn());
					yield return new WaitForSeconds(currentPlayingMusicClip.TargetAudioClip.length - 2f * FADE_TIME_SECONDS);
					yield return StartCoroutine(MusicFadeOut());
				}

				// A silence of 0 seconds still yields one step before the next round.
				yield return new WaitForSeconds(SILENCE_TIME_SECONDS);
			}
		} // IEnumerator PlayingGameMusic()
		
		#endregion //Gameplay

		#region Music Controls

		/// <summary>
		/// This lowers the volume from the current target to 0 over FADE_TIME_SECONDS, and it
		/// re-reads the player volume every frame.
		/// </summary>
		private IEnumerator MusicFadeOut()
		{
			float elapsedTime = 0f;
			while(elapsedTime <= FADE_TIME_SECONDS)
			{
                // The target is read each frame, so a volume change during the fade takes effect
                // at once.
                float cachedVolume = currentPlayingMusicClip.Volume * (Player.Instance.MusicVolume / 100f);
                
				// The step grows linearly with time. For example, a volume of 0.8 at 0.5 s gives
				// delta 0.4 and a volume of 0.4.
				float delta = elapsedTime/FADE_TIME_SECONDS * cachedVolume;
                
				musicSource.volume = Mathf.MoveTowards(cachedVolume,0, delta);
				elapsedTime += Time.deltaTime;
				yield return null;
			}

			// The loop can end a frame early, so the volume is set to exactly 0 at the end.
			musicSource.volume = 0;
		} // IEnumerator MusicFadeOut()


		/// <summary>
		/// The fade starts from the volume at the moment of the call, which is 0 right after the
		/// callers start a clip. For example, a target of 0.6 at 0.25 s gives delta 0.15 and a
		/// volume of 0.15. The final line sets the volume to the exact target.
		/// </summary>
		private IEnumerator MusicFadeIn()
		{
			float elapsedTime = 0f;
		    float cachedVolume = musicSource.volume;
			while(elapsedTime <= FADE_TIME_SECONDS)
			{
				var targetVolume = currentPlayingMusicClip.Volume * (Player.Instance.MusicVolume / 100f);
				float delta = elapsedTime/FADE_TIME_SECONDS * Mathf.Abs(cachedVolume - targetVolume);

                musicSource.volume = Mathf.MoveTowards(cachedVolume, targetVolume, delta);
				elapsedTime += Time.deltaTime;
				yield return null;
			}

			musicSource.volume = currentPlayingMusicClip.Volume * (Player.Instance.MusicVolume / 100f);
		} // IEnumerator MusicFadeIn()



        /// <summary>
        /// Levels 1–13 map to music_01, 14–25 to music_02, 26–37 to music_03, 38–49 to music_04 and
        /// 50–59 to music_05. Any other level leaves the music unchanged. The current scene name is
        /// stored in lastlevel first.
        /// </summary>
        public void PlayPackMusic()
        {
            lastlevel = Application.loadedLevelName;

            if (Player.I.CurrentLevel > 0 && Player.I.CurrentLevel <= 13)
            {

                AudioManager.I.PlayMusic(AudioClipId.music_01);
            }

            else if (Player.I.CurrentLevel > 13 && Player.I.CurrentLevel <= 25)
            {
                AudioManager.I.PlayMusic(AudioClipId.music_02);
            }
            else if (Player.I.CurrentLevel > 25 && Player.I.CurrentLevel <= 37)
            {
                AudioManager.I.PlayMusic(AudioClipId.music_03);
            }
            else if (Player.I.CurrentLevel > 37 && Player.I.CurrentLevel <= 49)
            {
                AudioManager.I.PlayMusic(AudioClipId.music_04);
            }
            else if (Player.I.CurrentLevel > 49 && Player.I.CurrentLevel <= 59)
            {
                AudioManager.I.PlayMusic(AudioClipId.music_05);
            }
        }


		#endregion //Music Controls


		/// <summary>
		/// This is the scene history, seeded in DoAwake and appended in Update, so it is never
		/// shorter than two entries.
		/// </summary>
		public List<string> historylevels = new List<string>();

		#endregion //Coroutines
	}

} // namespace TimeManagerEngine
