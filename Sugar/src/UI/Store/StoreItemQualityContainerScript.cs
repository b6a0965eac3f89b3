/*
 * Shows a quality rating with five icons, where icon N is on when the level is at least N. A level
 * of 3 lights icons one to three, zero or a negative level lights none, and anything above five
 * lights all five.
 */
using UnityEngine;

namespace Sugar.UI.Store
{
    public class StoreItemQualityContainerScript : MonoBehaviour
    {
        public StoreItemQualityIconScript Icon1;
        public StoreItemQualityIconScript Icon2;
        public StoreItemQualityIconScript Icon3;
        public StoreItemQualityIconScript Icon4;
        public StoreItemQualityIconScript Icon5;

        public void SetQualityLevel(int level)
        {
            Icon5.SetState(level >= 5);
            Icon4.SetState(level >= 4);
            Icon3.SetState(level >= 3);
            Icon2.SetState(level >= 2);
            Icon1.SetState(level >= 1);
        }
    }
}
