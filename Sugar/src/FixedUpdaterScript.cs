using System;
using System.Collections.Generic;
using UnityEngine;

namespace Sugar
{
    public class FixedUpdaterScript : MonoBehaviour
    {
        private readonly List<Action> pendingActions = new List<Action>();

        public void Add(Action action)
        {
            pendingActions.Add(action);
        }

        private void FixedUpdate()
        {
            if (pendingActions.Count > 0)
            {
                // Each action is taken off the queue before it runs; any it queues run next step,
                // and if one throws, those after it stay queued for the next step.
                for (var count = pendingActions.Count; count > 0; count--)
                {
                    var action = pendingActions[0];
                    pendingActions.RemoveAt(0);
                    action();
                }
            }
        }
    }
}
