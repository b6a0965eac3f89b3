using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Sugar.Tutorial
{
    /// <summary>
    /// Stands in for a canvas's own raycaster while a step runs: only graphics on the tutorial UI
    /// layer (the step's button) can be hit.
    /// </summary>
    public class TutorialGraphicRaycaster : GraphicRaycaster
    {
        public override void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
        {
            int count = resultAppendList.Count;
            base.Raycast(eventData, resultAppendList);
            int layer = LayerMask.NameToLayer(TutorialManager.UILayer);
            for (int i = resultAppendList.Count - 1; i >= count; i--)
            {
                if (resultAppendList[i].gameObject.layer != layer)
                {
                    resultAppendList.RemoveAt(i);
                }
            }
        }
    }
}
