/*
 * Sells the texture that is currently the selected item or moves it to storage, then returns the
 * sub-state to NotSet.
 */
using Sugar.AbstractObjects;
using Sugar.UI;
using Sugar.WorldObjects.Items.Specialty.TextureItem;
using UnityEngine;

namespace Sugar
{
    public class TextureSellStorageCanvasScript : BaseCanvas
    {

        public static TextureSellStorageCanvasScript Create(string layer, int sortingOrder)
        {
            var gameObject = (GameObject)Instantiate(Resources.Load("UI/HUD - Design/Prefabs/TextureSellStorageCanvas"));
            var script = gameObject.GetComponent<TextureSellStorageCanvasScript>();
            Initialize(script, layer, sortingOrder);
            return script;
        }

        public void OnSellButtonClicked()
        {
            // The as cast yields null when the selected item is not a texture controller, and that
            // value is passed to SellTexture unchanged.
            var controller = Application.SystemServices.GlobalData.SelectedItem as TextureItemController;
            Application.SystemServices.SystemManager.TextureItemManager.SellTexture(controller);
            Window.NextState(typeof(Enums.GameSubStates), "NotSet");
        }

        public void OnStorageButtonClicked()
        {
            // Uses the same selected-item lookup as selling, but the texture goes to storage
            // instead.
            var controller = Application.SystemServices.GlobalData.SelectedItem as TextureItemController;
            Application.SystemServices.SystemManager.TextureItemManager.PlaceTextureInStorage(controller);
            Window.NextState(typeof(Enums.GameSubStates), "NotSet");
        }
    }
}
