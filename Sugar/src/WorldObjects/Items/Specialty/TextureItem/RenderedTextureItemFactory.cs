/*
 * Creates rendered texture items from art asset data. A name is looked up lowercased in the item
 * repository. A new GameObject on the Object2D layer then gets a RenderedTextureItemScript whose
 * Bounds are the asset's bounds converted from tiles to meters.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Sugar.Common;
using DG.Tweening;

namespace Sugar.WorldObjects.Items.Specialty.TextureItem {
    class RenderedTextureItemFactory : IRenderedObject2DFactory {

        private Dictionary<string, ArtAssetObject> ItemRepository;
        private ITextureRepository TextureRepository;

        public RenderedTextureItemFactory(Dictionary<string, ArtAssetObject> itemRepository,
            ITextureRepository textureRepository) {

            ItemRepository = itemRepository;
            TextureRepository = textureRepository;
        }

        public IRenderedObject2D CreateRenderedObject2D(string name) {
            // Repository keys must be lowercase. A name with no entry makes the dictionary indexer
            // throw KeyNotFoundException.
            ArtAssetObject tool = ItemRepository[name.ToLower()];
            return CreateRenderedObject2D(tool);
        }

        public IRenderedObject2D CreateRenderedObject2D(ArtAssetObject toolData) {
            GameObject renderGameObject;
            renderGameObject = new GameObject(toolData.Name);
            renderGameObject.layer = LayerMask.NameToLayer("Object2D");

            RenderedTextureItemScript renderedItemScript = renderGameObject.AddComponent<RenderedTextureItemScript>();
            // Bounds are the only asset data copied onto the script; for example, bounds of (8, 4,
            // 4) with TilesPerMeter of 4 give (2, 1, 1).
            renderedItemScript.Bounds = toolData.Bounds.ToVector3() / Constants.TilesPerMeter;
            return renderedItemScript;
        }
    }
}
