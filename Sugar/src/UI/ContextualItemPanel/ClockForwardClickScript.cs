/*
 * Passes pointer down, pointer up and drag events from this object to the assigned
 * ClockPanelScript. clockPanel must be set, or each event throws.
 */
using System.Timers;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Sugar.WorldObjects;

namespace Sugar.UI.ContextualItemPanel {
    public class ClockForwardClickScript : MonoBehaviour, IDragHandler, IPointerDownHandler, IPointerUpHandler {
        public ClockPanelScript clockPanel;

        public void OnPointerDown(PointerEventData eventData) {
            clockPanel.OnPointerDown(eventData);
        }

        public void OnPointerUp(PointerEventData eventData) {
            clockPanel.OnPointerUp(eventData);
        }

        public void OnDrag(PointerEventData data) {
            clockPanel.OnDrag(data);
        }
    }
}
