/*
 * Filters UI raycast hits by one static layer mask shared by every instance. The base
 * GraphicRaycaster runs first, then any new hit whose GameObject layer is not in ActiveLayers is
 * dropped. The static constructor enables the four default layers, and the setters change the mask
 * for all raycasters at once.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Linq;

namespace Sugar.UI
{
    public class LayeredGraphicRaycaster : GraphicRaycaster
    {
        public static readonly List<string> DefaultLayers = new List<string>()
        {
            "BlockingScreen",
            "Dialog",
            "TutorialUI",
            "UI"
        };

        public static LayerMask ActiveLayers { get; private set; }

        RaycastResult checkResult = new RaycastResult();

        static LayeredGraphicRaycaster()
        {
            ResetToDefaultLayers();
        }

        public static void ResetToDefaultLayers()
        {
            DefaultLayers.ForEach(EnableLayer);
        }

        public static void EnableLayer(string layerName)
        {
            // NameToLayer gives the layer index, so a layer at index 5 sets bit value 32 in the
            // mask.
            ActiveLayers |= ( 1 << LayerMask.NameToLayer(layerName));
        }

        public static void DisableLayer(string layerName)
        {
            ActiveLayers &= ~(1 << LayerMask.NameToLayer(layerName));
        }

        public static void SetLayerMask(LayerMask newMask)
        {
            ActiveLayers = newMask;
        }

        public override void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
        {
            // Only results appended by this call are checked; entries already in the list from
            // other raycasters are left alone.
            int originalCount = resultAppendList.Count;
            base.Raycast(eventData, resultAppendList);

            // Walking backwards means a removal never shifts an index that is still to be visited.
            for(int i = resultAppendList.Count - 1; i >= originalCount; --i)
            {
                checkResult = resultAppendList[i];
                int layerValue = 1 << checkResult.gameObject.layer;
                if ((layerValue & ActiveLayers) == 0)
                {
                    resultAppendList.Remove(checkResult);
                }
            }
        }

        public static string MaskToString(LayerMask original)
        {
            return MaskToString(original, ", ");
        }

        public static string MaskToString(LayerMask original, string delimiter)
        {
            return string.Join(delimiter, MaskToNames(original));
        }

        public static string[] MaskToNames(LayerMask original)
        {
            var output = new List<string>();

            // All 32 bits are tested, and set bits whose layer has no name are skipped, so the
            // output holds only names that exist.
            for (int i = 0; i < 32; i++)
            {
                var shifted = 1 << i;
                if ((original & shifted) == shifted)
                {
                    string layerName = LayerMask.LayerToName(i);
                    if (!string.IsNullOrEmpty(layerName))
                    {
                        output.Add(layerName);
                    }
                }
            }
            return output.ToArray();
        }


    }


}
