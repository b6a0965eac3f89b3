/*
 * Fills a locked store item card with the item's name, thumbnail and required level. The thumbnail
 * is drawn from a region of a texture atlas. For assets other than walls and floors, it is shrunk
 * to fit its parent, keeping its aspect ratio, and centred. Walls and floors instead use a fixed
 * position and a 130 by 130 size.
 */
using System;
using Sugar.Common;
using Sugar.WorldObjects.Items;
using UnityEngine;
using UnityEngine.UI;

namespace Sugar.UI.Store
{
    public class StoreLockedItemScript : MonoBehaviour
    {
        public Text Title;
        public RawImage DisplayImage;
        public Text LevelLockText;
        public AspectRatioFitter ThumbnailRatioFitter;
        private ArtAssetObject item;

        public void Initialize(ArtAssetObject itemModel)
        {
            item = itemModel;

            Title.text = itemModel.StoreName;

            var atlasTexture = Application.SystemServices.Repositories.TextureRepository.GetTexture(itemModel.ThumbnailFileId);
            // The UV extents become the uvRect size, so only this sprite's region of the shared
            // atlas texture is drawn.
            var width = atlasTexture.MaxUV.x - atlasTexture.MinUV.x;
            var height = atlasTexture.MaxUV.y - atlasTexture.MinUV.y;
            DisplayImage.texture = atlasTexture.SourceTexture;
            DisplayImage.uvRect = new Rect(atlasTexture.MinUV.x, atlasTexture.MinUV.y, width, height);

            var contentRect = DisplayImage.transform.parent.transform as RectTransform;
            var contextWidth = contentRect.rect.width;
            var contextHeight = contentRect.rect.height;
            var spriteWidth = atlasTexture.AtlasRect.w;
            var spriteHeight = atlasTexture.AtlasRect.h;

            // The type is lowercased before comparing, so "Wall" or "FLOOR" also take the
            // fixed-size branch.
            if (itemModel.AssetType.ToLower() != "wall" && itemModel.AssetType.ToLower() != "floor")
            {
                float resultWidth = spriteWidth;
                float resultHeight = spriteHeight;
                // The aspect ratio comes from the sprite's pixel rect in the atlas and keeps
                // proportions whenever a side is shrunk.
                var ratio = Convert.ToSingle(atlasTexture.AtlasRect.w) / Convert.ToSingle(atlasTexture.AtlasRect.h);

                //If it's too big resize it to fit
                if (resultWidth > contextWidth)
                {
                    resultWidth = contextWidth;
                    resultHeight = resultWidth / ratio;
                }

                // Height is checked after width, so a sprite too large in both directions fits
                // both. For example, 200 by 100 in a 100 by 40 slot becomes 100 by 50, then 80 by
                // 40. Smaller sprites are never enlarged.
                if (resultHeight > contextHeight)
                {
                    resultHeight = contextHeight;
                    resultWidth = resultHeight * ratio;
                }

                // The offsets centre the image within its parent and are floored to whole pixels.
                var xPos = Mathf.Floor((contextWidth / 2) - (resultWidth / 2));
                var yPos = Mathf.Floor((contextHeight / 2) - (resultHeight / 2));

                DisplayImage.rectTransform.anchoredPosition = new Vector2(xPos, yPos);
                DisplayImage.rectTransform.sizeDelta = new Vector2(resultWidth, resultHeight);
            }
            else
            {
                DisplayImage.rectTransform.anchoredPosition = new Vector2(11, 4);
                DisplayImage.rectTransform.sizeDelta = new Vector2(130, 130);
            }

            LevelLockText.text = String.Format("Unlock at level {0}", itemModel.Level);

            gameObject.name = itemModel.StoreName;
        }
    }
}
