/*
 * Relays a button click to whatever handler was assigned to Notify, passing this component as the
 * sender; with no handler the click does nothing.
 */
using Sugar.Tutorial;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Sugar
{
  public class ButtonNotifyTutorialScript : MonoBehaviour, INotifyTutorial
  {
    public Action<object> Notify { get; set; }

    public void OnClicked()
    {
      if (Notify != null)
      {
        Notify(this);
      }
    }
  }
}
