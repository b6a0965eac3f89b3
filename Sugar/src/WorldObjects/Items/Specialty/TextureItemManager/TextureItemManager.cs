/*
 * Manages texture items through a generic ControllerManager and adds texture swapping for walls
 * and floors. ReplaceTexture puts a new texture into the same wall side or floor slot as the old
 * one, and uses the default name when none is given. Selling and storing replace the old texture
 * with its default first, while its Parent still shows which slot it filled.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using Sugar.WorldObjects.Items.Specialty.TextureItem;
using Sugar.WorldObjects.Walls;
using Sugar.WorldObjects.Floors;

namespace Sugar.WorldObjects.Items.Specialty.TextureItemManager
{
    public class TextureItemManager : BaseControllerManager, ICameraOrientation
    {
        private readonly ControllerManager<TextureItemController, TextureItemRuntime> manager;

        public string StorageClass
        {
            get { return "TextureItem"; }
        }

        /// <summary>
        /// Returns a new list on each call.
        /// </summary>
        public List<TextureItemController> Controllers
        {
            get { return new List<TextureItemController>(manager.Controllers.Cast<TextureItemController>()); }
        }

        public TextureItemManager(IRenderedObject2DFactory renderedFactory)
        {
            manager = new ControllerManager<TextureItemController, TextureItemRuntime>(renderedFactory);
        }

        public BaseController Find(int id)
        {
            return manager.Find(id);
        }

        public void Destroy(BaseController controller)
        {
            manager.Destroy(controller as TextureItemController);
        }

        public void Close()
        {
            manager.Close();
        }

        public IEnumerator Load()
        {
            // Runs the inner manager's Load as a coroutine and reads its result once the coroutine
            // has finished.
            var tryCatchCoroutine = Application.SystemServices.RunAsCoroutine<int>(manager.Load);
            yield return tryCatchCoroutine.CoCoroutine;
            tryCatchCoroutine.GetValue();
        }

        public void Save()
        {
            manager.Save();
        }

        public BaseController Create(int id)
        {
            return manager.Create(id);
        }

        /// <summary>
        /// Executing CreatedCommand runs the controller's CreatedHandler, which moves a new texture
        /// to Preview or, for a default, to Normal.
        /// </summary>
        public TextureItemController Create(string name)
        {
            TextureItemController controller = manager.Create(name);
            controller.CreatedCommand.Execute();

            return controller;
        }

        /// <summary>
        /// Restores a saved texture without CreatedCommand, so it goes to Normal directly and keeps
        /// its TaskConsumed flag.
        /// </summary>
        public TextureItemController Restore(string name, bool taskConsumed=false)
        {
            TextureItemController controller = manager.Create(name);
            controller.TaskConsumed = taskConsumed;
            controller.State.Current = "Normal";

            return controller;
        }

        public TextureItemController Create(TextureItemRuntime data)
        {
            return manager.Create(data);
        }

        public void SetCameraOrientation(int rotation)
        {
            manager.SetCameraOrientation(rotation);
        }

        public void PlaceInStorage(Object2DController controller)
        {
            manager.PlaceInStorage(controller);
        }

        public TextureItemController ReplaceTexture(TextureItemController oldTexture, string newTextureName = null, bool restore=false)
        {
            if (newTextureName == null)
            {
                // With no name given, a floor texture is replaced by "floor0011" and any other by
                // "wall0010".
                newTextureName = GetDefaultTextureName(oldTexture);
            }

            var artData = Application.SystemServices.Repositories.ArtAssetObjectRepository[newTextureName.ToLower()];

            return ReplaceTexture(oldTexture, artData, restore);
        }

        public TextureItemController ReplaceTexture(TextureItemController oldTexture, ArtAssetObject newTextureData, bool restore, bool taskConsumed=false)
        {
            // The new texture is created through SystemManager with the restore and taskConsumed
            // flags; the result is cast to TextureItemController.
            var newTexture = Application.SystemServices.SystemManager.CreateObject2D(newTextureData, restore, true, taskConsumed) as TextureItemController;
            return ReplaceTexture(oldTexture, newTexture);
        }
	
        /// <summary>
        /// Fills the old texture's slot with the new one: a wall's exterior side if the old one was
        /// exterior, otherwise its interior side, or a floor's texture. The old texture is neither
        /// destroyed nor stored here.
        /// </summary>
        public TextureItemController ReplaceTexture(TextureItemController oldTexture, TextureItemController newTexture)
        {
            var wallController = oldTexture.Parent as WallController;
            var floorController = oldTexture.Parent as FloorController;

            if (wallController != null)
            {
                if (oldTexture.IsExteriorWallTexture)
                {
                    wallController.ExteriorTexture = newTexture;
                }
                else
                {
                    wallController.InteriorTexture = newTexture;
                }
            }
            else if (floorController != null)
            {
                floorController.FloorTexture = newTexture;
            }

            // Cleared even when the old parent was neither a wall nor a floor and no slot was
            // filled.
            newTexture.PendingTexture = false;
            return newTexture;
        }

        private static string GetDefaultTextureName(TextureItemController texture)
        {
            var defaultTextureName = texture.IsFloorTexture ? "floor0011" : "wall0010";
            return defaultTextureName;
        }

        /// <summary>
        /// The slot gets its default before Destroy, because ReplaceTexture needs the old texture's
        /// Parent to find the slot.
        /// </summary>
        public void SellTexture(TextureItemController textureItemController)
        {
            Application.SystemServices.AudioManager.PlaySound("sell");
            textureItemController.State.Set("Normal");
            Application.SystemServices.GlobalData.Sell(textureItemController);
            ReplaceTexture(textureItemController);
            Destroy(textureItemController);

        }

        public void PlaceTextureInStorage(TextureItemController textureItemController)
        {
            var textureItemManager = Application.SystemServices.SystemManager.TextureItemManager;
            textureItemManager.ReplaceTexture(textureItemController);
            Application.SystemServices.SystemManager.TextureItemManager.PlaceInStorage(textureItemController);
        }

        /// <summary>
        /// Logs a warning when more than one texture is pending, and returns the first one found or
        /// null.
        /// </summary>
        public TextureItemController GetPendingTexture()
        {
            var textures = Application.SystemServices.SystemManager.TextureItemManager.Controllers.Where(x => x.PendingTexture);
                
            if (textures.Count() > 1)
            {
                Application.LogWarning("More than one pending texture!");
            }

            return textures.FirstOrDefault();
        }
    }
}
