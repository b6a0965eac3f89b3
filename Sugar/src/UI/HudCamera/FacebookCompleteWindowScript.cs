/*
 * After opening, runs a coroutine that waits three seconds and then closes the window
 * automatically.
 */
using System.Collections;
using UnityEngine;

namespace Sugar.UI.HudCamera {
    public class FacebookCompleteWindowScript : WindowScript {
        public override void Open(bool allowAnimation = true) {
            base.Open(allowAnimation);
            Application.SystemServices.RunAsCoroutine(TimedClose);
        }

        IEnumerator TimedClose() {
            yield return new WaitForSeconds(3);
            Close();
        }
    }
}
