/*
 * Builds one thumbnail tile for an unlocked item from the UnlockedItem prefab. It crops the item's
 * atlas texture by UV, sets the tile height, then either lets an AspectRatioFitter shrink the
 * image to fit or places it at native pixel size, centred. Walls and floors skip both steps and
 * keep the prefab's image settings.
 */
using UnityEngine;
using UnityEngine.UI;
using Sugar.Common;
using Sugar.WorldObjects.Items;

namespace Sugar.UI.LevelUp
{
    public class UnlockedItemScript : MonoBehaviour
    {
        public RawImage ItemImage;
        public LayoutElement LayoutElement;
        public AspectRatioFitter AspectRatioFitter;

        public static GameObject Create(ArtAssetObject artAsset, int preferredHeight = 100)
        {
            var itemObject = (GameObject)Object.Instantiate(Resources.Load("UI/LevelUp/Prefabs/UnlockedItem"));
            var script = itemObject.GetComponent<UnlockedItemScript>();
            
            AtlasTexture texture = Application.SystemServices.Repositories.TextureRepository.GetTexture(artAsset.ThumbnailFileId);

            // UV extents are fractions of the atlas, so a sprite spanning 0.25 to 0.5 on x gives a
            // uvRect width of 0.25.
            float width = texture.MaxUV.x - texture.MinUV.x;
            float height = texture.MaxUV.y - texture.MinUV.y;

            script.ItemImage.texture = texture.SourceTexture;
            script.ItemImage.uvRect = new Rect(texture.MinUV.x, texture.MinUV.y, width, height);

            // figure out height and width
            script.LayoutElement.preferredHeight = preferredHeight;
            // preferredWidth comes from the prefab, while preferredHeight is the value just set.
            float layoutWidth = script.LayoutElement.preferredWidth;
            float layoutHeight = script.LayoutElement.preferredHeight;
            float textureWidth = texture.AtlasRect.w;
            float textureHeight = texture.AtlasRect.h;

            if (artAsset.AssetType.ToLower() != "wall" && artAsset.AssetType.ToLower() != "floor")
            {
                // When the texture is larger than the tile in either dimension, FitInParent scales
                // it down and keeps its ratio; for example, 200 by 100 gives an aspect ratio of 2.
                if (textureWidth > layoutWidth || textureHeight > layoutHeight)
                {
                    script.AspectRatioFitter.aspectMode = AspectRatioFitter.AspectMode.FitInParent;
                    script.AspectRatioFitter.aspectRatio = texture.AtlasRect.w / System.Convert.ToSingle(texture.AtlasRect.h);
                }
                else
                {
                    script.AspectRatioFitter.aspectMode = AspectRatioFitter.AspectMode.None;
                    script.ItemImage.rectTransform.anchorMin = Vector2.zero;
                    script.ItemImage.rectTransform.anchorMax = Vector2.zero;
                    script.ItemImage.rectTransform.pivot = Vector2.zero;

                    // Bottom-left anchors and pivot make anchoredPosition an offset from the
                    // tile's corner, so a 60 by 40 texture in a 100 by 100 tile lands at (20, 30).
                    var x = Mathf.Floor(layoutWidth / 2 - textureWidth / 2);
                    var y = Mathf.Floor(layoutHeight / 2 - textureHeight / 2);

                    script.ItemImage.rectTransform.anchoredPosition = new Vector2(x, y);
                    script.ItemImage.rectTransform.sizeDelta = new Vector2(texture.AtlasRect.w, texture.AtlasRect.h);
                }
            }
            
            return script.gameObject;
        }
    }
}
