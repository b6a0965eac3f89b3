/*
 * An arrow handle on a partition that forwards pointer presses and drag deltas to the Draggable
 * found under its RenderedPartitionScript. That script must be assigned before Unity calls Start.
 * SetState picks one of three looks: inactive, shown, or active but not drawn.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Sugar.WorldObjects.BuildMode.Partitions
{
    public class PartitionArrowScript : BaseScript, IDragHandler, IPointerDownHandler, IPointerUpHandler
    {
        public RenderedPartitionScript RenderedPartitionScript { get; set; }
        public ArrowState ArrowState { get; private set; }

        private Draggable draggable;

        public void SetState(ArrowState state)
        {
            this.ArrowState = state;
            switch (state)
            {
                case ArrowState.Disabled:
                    gameObject.SetActive(false);
                    // The renderer stays enabled here; only Invisible turns it off, and that state
                    // keeps the object active.
                    Renderer.enabled = true;
                    break;
                case ArrowState.Enabled:
                    gameObject.SetActive(true);
                    Renderer.enabled = true;
                    break;
                case ArrowState.Invisible:
                    gameObject.SetActive(true);
                    Renderer.enabled = false;
                    break;
            }
        }

        void Start()
        {
            // Looked up once; every pointer handler below relies on this reference.
            draggable = RenderedPartitionScript.GetComponentInChildren<Draggable>();
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            draggable.HandlePress(false);
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            draggable.HandlePress(true);
        }

        public void OnDrag(PointerEventData data)
        {
            // Only the pointer's screen-space movement since the last event is passed on.
            draggable.HandleDrag(data.delta);
        }
    }
}
