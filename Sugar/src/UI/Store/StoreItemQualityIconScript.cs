/*
 * Switches one quality icon between its enabled and disabled objects, keeping exactly one of the
 * two active.
 */
using UnityEngine;

namespace Sugar.UI.Store
{
    public class StoreItemQualityIconScript : MonoBehaviour
    {
        public GameObject EnabledIcon;
        public GameObject DisabledIcon;

        public void SetState(bool setOn)
        {
            if (setOn)
            {
                EnabledIcon.SetActive(true);
                DisabledIcon.SetActive(false);
            }
            else
            {
                EnabledIcon.SetActive(false);
                DisabledIcon.SetActive(true);
            }
        }
    }
}
