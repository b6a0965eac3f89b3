using UnityEngine;

namespace Sugar.Audio
{
    /// <summary>
    /// Object representing an actively playing instance of the sound
    /// </summary>
    public class ActiveAudioSource
    {
        public AudioSource Source {
            get;
            set;
        }

        public float ClipVolume {
            get;
            protected set;
        }

        public float TotalVolume {
            get;
            protected set;
        }

        /// <summary>
        /// Construct a new object
        /// </summary>
        /// <param name="source">source of the audio</param>
        public ActiveAudioSource(AudioSource source)
        {
            // Clip volume defaults to 1 so a master-only SetVolume plays at master level;
            // TotalVolume stays 0 until SetVolume runs.
            Source = source;
            ClipVolume = 1.0f;
        }

        /// <summary>
        /// Set the master audio contro volume for this instance
        /// </summary>
        /// <param name="masterVolume">Master audio control volume</param>
        public void SetVolume(float masterVolume)
        {
            SetVolume(masterVolume, ClipVolume);
        }

        /// <summary>
        /// Set volume based on master audio control, and sound specific volume
        /// </summary>
        /// <param name="masterVolume">Master audio control volume</param>
        /// <param name="clipVolume">Clip volume</param>
        public void SetVolume(float masterVolume, float clipVolume)
        {
            // Stored so later master-only calls reuse it, e.g. clip 0.5 with master 0.8 gives 0.4.
            ClipVolume = clipVolume;
            TotalVolume = ClipVolume * masterVolume;
            // Source must be non-null before any SetVolume call.
            Source.volume = TotalVolume;
        }
    }
}
