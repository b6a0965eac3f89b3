/*
 * Gives UI objects public methods that play the standard button sound or a named sound through
 * AudioManager.
 */
using System;
using UnityEngine;
using Sugar.WorldObjects;

namespace Sugar.UI {
    public class ButtonSoundScript : MonoBehaviour {
        public void PlayButtonSound() {
            Application.SystemServices.AudioManager.PlayButtonSound();
        }

        public void PlaySound(String soundName) {
            Application.SystemServices.AudioManager.PlaySound(soundName);
        }
    }
}
