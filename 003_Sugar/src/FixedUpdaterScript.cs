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
                // If an action throws, Clear is skipped and every queued action reruns next step.
                pendingActions.ForEach(action => action());
                pendingActions.Clear();
            }
        }
    }
}
