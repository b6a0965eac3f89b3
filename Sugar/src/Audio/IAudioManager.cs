using UnityEngine;

namespace Sugar.Audio
{
    /// <summary>
    /// All Scripts that wish to play audio clips, interface with IAudioManager
    /// </summary>
    public interface IAudioManager
    {
        void Initialized();

        /// <summary>
        /// This overload takes only a completion callback and no playback flags.
        /// </summary>
        void PlaySound(string path, System.Action done);

        /// <summary>
        /// Every flag defaults to false and done defaults to null, so a bare path plays with no
        /// callback.
        /// </summary>
        void PlaySound(string path, bool dampen = false, bool canBlock = false, bool blockable = false, System.Action done = null);

        void PlayButtonSound();

        void PauseMusic();
        
        void UnPauseMusic();

        void MusicOff();

        void MusicOn();

        void SoundsOff();
    
        void SoundsOn();
    }
}
