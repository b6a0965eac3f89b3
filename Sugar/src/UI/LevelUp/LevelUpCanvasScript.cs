using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Sugar.UI.LevelUp
{
    /// <summary>
    /// Queued alert for a new level, with a thumbnail of each store item the level unlocks. Each
    /// showing is a pooled canvas that goes back to the UIManager when it closes.
    /// </summary>
    public class LevelUpCanvasScript : BaseCanvas
    {
        public Text LevelText;
        public GameObject ItemContainer;

        public static LevelUpCanvasScript Create(string layer, int sortingOrder)
        {
            var canvasObject = (GameObject)Instantiate(Resources.Load("UI/LevelUp/Prefabs/LevelUpCanvas"));
            var canvasScript = canvasObject.GetComponent<LevelUpCanvasScript>();
            Initialize(canvasScript, layer, sortingOrder);
            canvasScript.GetWindow().OnWindowClosed += () =>
            {
                Application.SystemServices.SceneResources.UIManager.ReturnCanvas<LevelUpCanvasScript>(canvasScript);
            };
            return canvasScript;
        }

        public void SetLevel(int level)
        {
            LevelText.text = level.ToString();

            // A reused canvas still holds the thumbnails of the level it showed before.
            var oldItems = new List<Transform>();
            foreach (Transform child in ItemContainer.transform)
            {
                oldItems.Add(child);
            }
            oldItems.ForEach(t => Destroy(t.gameObject));

            var unlocked = Application.SystemServices.Repositories.ArtAssetObjectRepository.Values
                .Where(x => x.Buyable && x.Level == level);
            foreach (var artAsset in unlocked)
            {
                GameObject thumbnail = UnlockedItemScript.Create(artAsset);
                thumbnail.transform.SetParent(ItemContainer.transform, false);
            }
        }

        public void OkClick()
        {
            Window.Close();
        }
    }
}
