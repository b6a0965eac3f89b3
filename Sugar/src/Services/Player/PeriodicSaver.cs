/*
 * Posts a periodic-save player message on a timer registered with interval 95, but only while the
 * game state is "Normal" and the player is not visiting. A tick that arrives outside those
 * conditions leaves the save pending, and the next game-state change retries it. Start registers
 * the timer and the state handler together, Stop removes both, and the finalizer calls Stop.
 */
using System;

using UnityEngine;


namespace Sugar.Services.Player
{
    public class PeriodicSaver
    {
        private const int interval = 95;

        private bool running = false;
        private bool savePending = false;

        ~PeriodicSaver()
        {
            Stop();
        }

        //
        //Public Methods
        //

        public void Start()
        {
            // The guard keeps repeated Start calls from registering the callbacks twice.
            if (!running)
            {
                Application.SystemServices.TimerService.Register(QueueSave, interval);
                Application.SystemServices.GlobalData.GameStateChangeCommand.AddHandlerToEnd(GameStateChangedHandler);
            }

            running = true;
        }

        public void Stop()
        {
            // If SystemServices or GlobalData is null, unregistering is skipped, but running is
            // still cleared.
            if (running && Application.SystemServices != null && Application.SystemServices.GlobalData != null)
            {
                Application.SystemServices.TimerService.UnRegister(QueueSave, interval);
                Application.SystemServices.GlobalData.GameStateChangeCommand.RemoveHandler(GameStateChangedHandler);

            }

            running = false;
        }
        
        //
        //Private Methods
        //

        private void QueueSave(ulong time)
        {
            if (running)
            {
                // The flag is set before Save, so a blocked save survives until a later attempt.
                savePending = true;
                Save();
            }
        }

        private void GameStateChangedHandler(System.Object sender)
        {
            // This handler never sets the pending flag, so it only flushes a save that an earlier
            // tick left pending.
            Save();
        }

        private void Save()
        {
            if (running && savePending && IsNormalMode() && NotVisiting())
            {
                savePending = false;

                Sugar.Common.Messages.Post(Sugar.Common.MessageType.Player, PlayerMessage.PeriodicSave);
            }
        }

        private bool IsNormalMode()
        {
            bool isNormalMode = Application.SystemServices.GlobalData.GameState.Current == "Normal";

            return isNormalMode;
        }

        private bool NotVisiting()
        {
            bool notVisiting = !Application.SystemServices.VisitService.Visiting;

            return notVisiting;
        }
    }
}
