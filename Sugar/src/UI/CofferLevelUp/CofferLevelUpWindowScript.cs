/*
 * Opens the window as usual, then writes the current stack trace to the app console.
 */
using System;
using UnityEngine;

namespace Sugar.UI.CofferLevelUp {
    public class CofferLevelUpWindowScript : WindowScript {
        public override void Open(bool allowAnimation = true) {
            base.Open(allowAnimation);
            Application.SystemServices.AppConsole.Log(System.Environment.StackTrace);
        }
    }
}
