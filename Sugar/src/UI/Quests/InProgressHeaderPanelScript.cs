/*
 * Holds the text field where QuestCardScript writes an in-progress quest's remaining time.
 */
namespace Sugar.UI.Quests
{
    using UnityEngine;
    using UnityEngine.UI;

    public class InProgressHeaderPanelScript : MonoBehaviour
    {
        public Text TimeRemainingText;
    }
}
