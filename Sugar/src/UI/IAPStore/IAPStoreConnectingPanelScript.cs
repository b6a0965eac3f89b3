/*
 * Plays a looping flipbook of connecting frames. Show activates the panel and starts a coroutine
 * that shows one frame at a time, advancing every 0.29 seconds; Hide deactivates the panel and
 * stops the coroutine. The animationActive flag stops repeated Show calls from starting a second
 * coroutine.
 */
using System.Collections;
using UnityEngine;

namespace Sugar.UI.IAPStore
{
    public class IAPStoreConnectingPanelScript : MonoBehaviour
    {
        const float FRAME_DELAY = 0.29f;

        public GameObject[] ConnectingFrames;

        int currentFrame;
        bool animationActive;
        Coroutine animationRoutine; 

        public void Show()
        {
            gameObject.SetActive(true);
            StartAnimation();
        }

        public void Hide()
        {
            gameObject.SetActive(false);
            StopAnimation();
        }

        #region Animation controls
        void StartAnimation()
        {
            if (!animationActive)
            {
                animationActive = true;
                DisplayFrame(0);
                animationRoutine = StartCoroutine(AnimationRoutine());
            }
        }

        /// <summary>
        /// Turns on only the frame at index and turns every other frame off; an index outside the
        /// array leaves all frames hidden.
        /// </summary>
        void DisplayFrame(int index)
        {
            for (int i = 0; i < ConnectingFrames.Length; ++i)
            {
                ConnectingFrames[i].SetActive(i == index);
            }
        }

        IEnumerator AnimationRoutine()
        {
           
            while(animationActive)
            {
                yield return new WaitForSeconds(FRAME_DELAY);
                IncrementCurrentFrame();
                DisplayFrame(currentFrame);
            }
        }

        void IncrementCurrentFrame()
        {
           // Wraps around the frame count, so with 4 frames the index runs 0, 1, 2, 3, 0; at least
           // one frame is required, or the modulo divides by zero.
           currentFrame++;
           currentFrame %= ConnectingFrames.Length;
        }

        void StopAnimation()
        {
            animationActive = false;
            if (animationRoutine != null)
            {
                StopCoroutine(animationRoutine);
                animationRoutine = null;
            }
        }
        #endregion    
    }
}
