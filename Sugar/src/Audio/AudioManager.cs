/*
 * Plays one-shot sound effects and switches background music back and forth between a playlist and
 * an ambient track. Each sound clip is loaded from Resources on first use, cached by name and
 * played on a pooled AudioSource, and Update returns that source to the pool once it stops. The
 * music runs as a loop of DOTween timers: PlayMusic and PlayAmbient each crossfade and then
 * schedule the other. Every fade and timer has the id "Audio", so pause, resume and stop act on
 * the whole loop. Dampening lowers a shared master music volume while a sound plays.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sugar.Common;
using UnityEngine;
using DG.Tweening;

namespace Sugar.Audio
{
    public class AudioManager : MonoBehaviour, IAudioManager {

		// Private Vars
		private bool soundEnabled = true;
		/// <summary>
		/// Sources handed out by GetAudioSource that are still playing; Update removes each one
		/// once it stops.
		/// </summary>
		private readonly List<AudioSource> activeAudioSources = new List<AudioSource>();
		private readonly List<AudioClip> songs = new List<AudioClip>();
		/// <summary>
		/// Keyed by sound name. A clip that fails to load is stored as null too, so it is never
		/// loaded again.
		/// </summary>
		private readonly Dictionary<string, AudioClip> soundCache = new Dictionary<string, AudioClip>();

        // Los volumenes
        public float MusicVolume = 1f;
        /// <summary>
        /// Master music level kept while a dampening sound plays.
        /// </summary>
        private const float DAMPEND_MUSIC_VOLUME = 0.25f;
		private float masterMusicVolume = 1f;

		/// <summary>
		/// Seconds for each crossfade. Each music timer ends this much before its clip does, so the
		/// next crossfade overlaps the tail of the current clip.
		/// </summary>
		private readonly float fadeDuration = 5f;

		// Script Vars
		public PoolScript AudioSourcePool;
		public AudioSource ActiveMusicSourceComponent;
		public AudioSource AmbientMusicSourceComponent;
		public ActiveAudioSource ActiveMusic;
		public ActiveAudioSource AmbientMusic;
		public GameObject ActiveSounds;
		/// <summary>
		/// Set while a canBlock sound plays. Sounds marked blockable are skipped during that time.
		/// </summary>
		public bool Blocked;

		// Private Vars
		private int currentTrack;
		/// <summary>
		/// The running dampen sequence, kept so a new dampen can kill it first.
		/// </summary>
		private Sequence masterMusicVolumeTween;

		public bool Started { get; set; }

		private void Awake()
		{
			CreateListeners();

			// Cache Songs
			const string musicFolder = "Audio/Music/Songs";
            // Loads every clip in the folder once; AdvanceTrack cycles through them in load order.
            Resources.LoadAll<AudioClip>(musicFolder).ToList().ForEach(songs.Add);

			// Cache ActiveAudioSources
			ActiveMusic = new ActiveAudioSource(ActiveMusicSourceComponent);
			AmbientMusic = new ActiveAudioSource(AmbientMusicSourceComponent);
            ActiveMusic.SetVolume(MusicVolume);
		}

		private void Update()
		{
			// Counts down because ReturnAudioSource removes the entry, which would shift later
			// indices in a forward loop.
			for (var i = activeAudioSources.Count - 1; i >= 0; i--)
			{
				if (!activeAudioSources[i].isPlaying)
				{
					ReturnAudioSource(activeAudioSources[i]);
				}
			}
		}

		#region Listeners

		private void CreateListeners()
		{
            Messages.Listen(MessageType.Audio, AudioMessage.ConfigureAudio, ConfigureAudio);
		}

		private void ConfigureAudio()
		{
            var config = Application.SystemServices.Config;

			if (config.Sounds)
			{
				SoundsOn();
			}
			else
			{
				SoundsOff();
			}

			// A false Music setting does not stop music that is already playing.
			if (config.Music)
			{
				ActiveMusic.Source.Play();
			}
		}

		#endregion

		public void Initialized()
		{
			// Started guards the start-up so the music loop is only launched once.
			if (!Started)
			{
				Started = true;

				ActiveMusic.Source.loop = false;
				// The loop starts on the ambient track; the first song follows after 10 seconds.
				PlayAmbient(10f);
			}
		}

        public void PlaySound(string soundName, Action done) {
			PlaySound(soundName, false, false, false, done);
		}

        public void PlaySound(string soundName, bool dampen = false, bool canBlock = false, bool blockable = false, Action done = null)
		{
            if (CanPlaySound()) {
                // While Blocked is set, a blockable sound is skipped but its done callback still
                // runs at once.
                if (!Blocked || !blockable) {
                    var clip = GetSoundClip(soundName);
                    
                    PlaySound(clip);

                    // The callback, dampening and blocking all use the clip length, even when
                    // soundEnabled is false and nothing is played.
                    if (done != null) {
                        Utility.Wait(clip.length, done);
                    }
                    
                    if(dampen) {
                        DampenMusic(clip.length);
                    }
                    
                    if (canBlock) {
                        Blocked = true;

                        var length = clip.length;
                        // For example, a 2-second clip keeps Blocked set for 2 seconds.
                        Utility.Wait(length, () => Blocked = false);
                    }
                } else if (done != null) {
                    done();
                }
            }
		}

        private bool CanPlaySound() {
            // Sounds are suppressed only while the game state is "Loading"; with no GlobalData
            // they are allowed.
            return Application.SystemServices.GlobalData == null || Application.SystemServices.GlobalData.GameState.Current != "Loading";
        }

		private void PlaySound(AudioClip clip)
		{
            if(soundEnabled) {
    			var audioSource = GetAudioSource();
    			audioSource.clip = clip;
    			audioSource.loop = false;
    			// Unity treats lower priority numbers as more important, so effects at 100 give
    			// way to music at 0.
    			audioSource.priority = 100;
    			audioSource.Play();

    			activeAudioSources.Add(audioSource);
            }
		}

		public void SoundsOff()
		{
			soundEnabled = false;
		}

		public void SoundsOn()
		{
			soundEnabled = true;
		}

		public void PauseMusic()
		{
			// Pauses the fades and scheduling timers together with the sources, so the loop
			// resumes where it left off.
			DOTween.Pause("Audio");
			ActiveMusic.Source.Pause();
			AmbientMusic.Source.Pause();
		}

		public void UnPauseMusic()
		{
			DOTween.Play("Audio");
			ActiveMusic.Source.UnPause();
			AmbientMusic.Source.UnPause();
		}

		public void MusicOff()
		{
			// Killing the "Audio" tweens cancels the pending timer, which ends the loop between
			// songs and ambient.
			DOTween.Kill("Audio");
			ActiveMusic.Source.Stop();
			AmbientMusic.Source.Stop();
		}

		public void MusicOn()
		{
			currentTrack = 0;
			PlayMusic();
		}

		private void SwitchMusic(string songName, float fadeTime)
		{
			// First throws if no loaded song has that name.
			var clip = songs.First(s => s.name == songName);
			SwitchMusic(clip, fadeTime);
		}

		private void SwitchMusic(AudioClip clip, float fadeTime)
		{
			ActiveMusic.Source.clip = clip;
			ActiveMusic.Source.priority = 0;
			ActiveMusic.Source.Play();
		}

		private AudioClip GetSoundClip(string soundName)
		{
			AudioClip clip;

			if (!soundCache.ContainsKey(soundName))
			{
				var soundPath = string.Format("Audio/Sounds/{0}", soundName);
				clip = Resources.Load(soundPath) as AudioClip;
				soundCache.Add(soundName, clip);
			}
			else
			{
				clip = soundCache[soundName];
			}

			return clip;
		}
		
		private void PlayAmbient()
		{
			// For example, a 60-second ambient clip passes 55, so music starts 5 seconds before
			// that clip ends.
			PlayAmbient(AmbientMusic.Source.clip.length - fadeDuration);
		}

		private void FadeIn(ActiveAudioSource audioSource)
		{
			// The tweened value goes to SetVolume together with whatever masterMusicVolume holds
			// at each step, so a dampen in progress stays in effect during the fade.
			DOTween.To(x => audioSource.SetVolume(masterMusicVolume, x), 0f, MusicVolume, fadeDuration).SetId("Audio");
		}

		private void FadeOut(ActiveAudioSource audioSource)
		{
			DOTween.To(x => audioSource.SetVolume(masterMusicVolume, x), MusicVolume, 0f, fadeDuration).SetId("Audio");
		}

		private void DampenMusic(float clipLength)
		{
			// Killing the old sequence lets overlapping sounds restart the dip rather than run two
			// fights over one volume.
			if (masterMusicVolumeTween != null)
			{
				masterMusicVolumeTween.Kill();
			}
			masterMusicVolumeTween = DOTween.Sequence().SetId("MasterMusicVolume");
			var fadeIn = DOTween.To(() => masterMusicVolume, x => SetMasterMusicVolume(x), DAMPEND_MUSIC_VOLUME, .3f).SetEase(Ease.Linear);
			var fadeOut = DOTween.To(() => masterMusicVolume, x => SetMasterMusicVolume(x), 1, 2).SetEase(Ease.Linear);
			masterMusicVolumeTween.Insert(0, fadeIn);
			// For a 3-second clip, the volume drops to 0.25 within 0.3 s, stays there, then rises
			// back to 1 between 3 s and 5 s.
			masterMusicVolumeTween.Insert(clipLength, fadeOut);
			masterMusicVolumeTween.OnComplete(() => {
				masterMusicVolumeTween = null;
			});
		}

		private void SetMasterMusicVolume(float masterVolume)
		{
			masterMusicVolume = masterVolume;
			// Both music sources share this master level.
			ActiveMusic.SetVolume(masterVolume);
			AmbientMusic.SetVolume(masterVolume);
		}

		public void PlayAmbient(float ambientDuration)
		{
			FadeIn(AmbientMusic);
			FadeOut(ActiveMusic);
			AmbientMusic.Source.Play();
			// A tween from 0 to 0 that changes nothing acts as a timer. Its "Audio" id lets it
			// pause and cancel with the fades.
			var timer = DOTween.To(() => 0f, x => { }, 0, ambientDuration).OnComplete(PlayMusic).SetId("Audio");
		}

		private void PlayMusic()
		{
			AdvanceTrack();
			FadeIn(ActiveMusic);
			FadeOut(AmbientMusic);
			ActiveMusic.Source.Play();
			var clipLength = ActiveMusic.Source.clip.length - fadeDuration;
			// Ends by handing control back to PlayAmbient, which closes the loop.
			var timer = DOTween.To(() => 0f, x => { }, 0, clipLength).OnComplete(PlayAmbient).SetId("Audio");
		}

		private void AdvanceTrack()
		{
			// Wraps to the start once every song has played; with 3 songs, index 3 becomes 0.
			if (currentTrack >= songs.Count)
			{
				currentTrack = 0;
			}

			ActiveMusic.Source.clip = songs[currentTrack];

			currentTrack++;
		}

		private AudioSource GetAudioSource()
		{
			var audioSource = AudioSourcePool.Get().GetComponent<AudioSource>();
			// A spatialBlend of 0 plays the sound in 2D, so where the pooled object sits has no
			// effect on it.
			audioSource.spatialBlend = 0;

			// Passing false keeps the pooled object's local transform under ActiveSounds.
			audioSource.transform.SetParent(ActiveSounds.transform, false);

			audioSource.gameObject.SetActive(true);

			return audioSource;
		}

		private void ReturnAudioSource(AudioSource audioSource)
		{
			activeAudioSources.Remove(audioSource);
			AudioSourcePool.Return(audioSource.gameObject);
		}

		public void PlayButtonSound()
		{
			PlaySound("uidefault", false, false, false, null);
		}
    }
}
