using UnityEngine;

namespace Sugar.WorldObjects.Navigation
{
    /// <summary>
    /// Sits on the nav graph object and gives the nav manager its frame: queued graph updates and path searches
    /// run here, so a search answers on the frame after it was asked for.
    /// </summary>
    public class NavGraphScript : MonoBehaviour
    {
        public NavManager Manager { get; set; }

        private void Update()
        {
            if (Manager != null)
            {
                Manager.Tick();
            }
        }
    }
}
