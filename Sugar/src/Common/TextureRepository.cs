/*
 * Resolves texture ids to AtlasTexture entries, and builds and caches materials for each shader
 * state. Atlas metadata is read in two steps: LoadAtlases collects the raw bytes, then
 * InitializeAtlases deserializes them into one entry per frame. Atlas sheets load lazily the first
 * time one of their frames is requested. Ids found in no atlas fall back to a resource texture,
 * then a repository file, then a placeholder, and are registered as one-frame atlases so later
 * lookups take the atlas path. Memory-constrained devices use the reduced atlas set with a 0.65
 * scale.
 */
using System;
using System.Collections.Generic;
using Sugar.Common;
using Sugar.Services;
using Sugar.WorldObjects.Items;
using UnityEngine;

namespace Sugar.Common
{
    public class TextureRepository : ITextureRepository
    {
        /// <summary>
        /// Loaded textures keyed by atlas name or, for standalone textures, by file id; a
        /// single-texture entry's AtlasName equals its file id, so both kinds share this lookup.
        /// </summary>
        protected Dictionary<string, Texture2D> textures;
        /// <summary>
        /// Frame file name or standalone file id mapped to its atlas entry; the same instance is
        /// returned and updated on each lookup.
        /// </summary>
        protected Dictionary<string, AtlasTexture> atlasMap;
        /// <summary>
        /// Raw atlas data held between LoadAtlases and InitializeAtlases.
        /// </summary>
        protected List<byte[]> byteData = new List<byte[]>();
        /// <summary>
        /// Material arrays per shader state and then per texture, filled lazily by
        /// GetMaterialArray.
        /// </summary>
        protected Dictionary<ShaderState, Dictionary<Texture2D, Material[]>> materialMap;
        private string atlasResourcePath;
        private float atlasScale;

        public TextureRepository()
        {
            textures = new Dictionary<string, Texture2D>();
            atlasMap = new Dictionary<string, AtlasTexture>();
            materialMap = new Dictionary<ShaderState, Dictionary<Texture2D, Material[]>>();
            atlasResourcePath = GetAtlasResourcePath();
            atlasScale = GetAtlasScale();
        }

        private string GetAtlasResourcePath()
        {
            string atlasPath = PathUtility.AtlasFullResourcePath;

            if (Application.IsMemoryConstrained())
            {
                atlasPath = PathUtility.AtlasReducedResourcePath;
            }

            return atlasPath;
        }

        private float GetAtlasScale()
        {
            float scale = 1;

            if (Application.IsMemoryConstrained())
            {
                scale = 0.65f;
            }

            return scale;
        }

        public void LoadAtlases()
        {
            string resourcePath = atlasResourcePath + "Data/";

            // Loads every text asset in the atlas data folder; nothing is parsed until
            // InitializeAtlases runs.
            TextAsset[] atlases = Resources.LoadAll<TextAsset>(resourcePath);
            foreach (TextAsset textAsset in atlases)
            {
                byteData.Add(textAsset.bytes);
            }
        }

        public void InitializeAtlases()
        {
            AtlasData data;

            foreach (byte[] binaryData in byteData)
            {
                data = Application.SystemServices.ProtoSerializerService.DeserializeProtoObject<AtlasData>(binaryData);

                // The atlas name is the image file name up to its first dot, so "items.png" gives
                // "items"; it must match a texture under the Textures folder.
                string atlasName = data.meta.image.Split('.')[0];

                foreach (Frame frame in data.frames)
                {
                    AtlasTexture atlasTexture = new AtlasTexture()
                    {
                        AtlasName = atlasName,
                        AtlasRect = frame.frame,
                        AtlasScale = atlasScale
                    };

                    // Dictionary.Add throws if two frames share a file name, even when they are in
                    // different atlases.
                    atlasMap.Add(frame.filename, atlasTexture);
                }
            }

            // Raw bytes are released once parsed, so a second call without another LoadAtlases
            // does nothing.
            byteData.Clear();
        }

        public Material[] GetMaterialArray(Texture2D texture, ShaderState renderState = ShaderState.Normal)
        {
            Dictionary<Texture2D, Material[]> materials;
            if (!materialMap.ContainsKey(renderState))
            {
                materials = new Dictionary<Texture2D, Material[]>();
                materialMap.Add(renderState, materials);
            }
            else
            {
                materials = materialMap[renderState];
            }

            if (!materials.ContainsKey(texture))
            {
                var materialArray = CreateMaterialArray(renderState, texture);

                // Ghost arrays are not cached, so each Ghost request creates new materials. Every
                // other state returns the same cached array to each caller with that texture.
                if (renderState != ShaderState.Ghost)
                {
                    materials.Add(texture, materialArray);
                }

                return materialArray;
            }
            return materials[texture];
        }

        public AtlasTexture GetTexture(string fileId)
        {
            AtlasTexture texture;
            if (atlasMap.ContainsKey(fileId))
            {
                texture = GetAtlasTexture(fileId);
            }
            else
            {
                // Fallback order: Object2D resources, then general texture resources, then a
                // repository file, then the MissingTexture resource.
                Texture2D sourceTexture = GetResourceTexture(fileId) ?? GetFileTexture(fileId) ?? GetMissingTexture();
                AtlasTexture result = CreateSingleTextureAtlas(sourceTexture, fileId);
                // Registering in both maps makes the next lookup for this id take the atlas branch
                // and reuse this texture.
                atlasMap.Add(fileId, result);
                textures.Add(fileId, sourceTexture);

                result.SourceTexture = sourceTexture;
                texture = result;
            }

            return texture;
        }

        private AtlasTexture GetAtlasTexture(string fileId)
        {
            AtlasTexture texture = atlasMap[fileId];

            Texture2D atlasTexture;
            // Each atlas sheet is loaded once and shared by all of its frames.
            if (textures.TryGetValue(texture.AtlasName, out atlasTexture))
            {
                texture.SourceTexture = atlasTexture;
            }
            else
            {
                texture.SourceTexture = LoadAtlasTexture(texture.AtlasName);
            }
            return texture;
        }

        private Texture2D LoadAtlasTexture(string atlasName)
        {
            string resourcePath = atlasResourcePath + "Textures/" + atlasName;

            // If no sheet exists at this path Resources.Load returns null, and setting filterMode
            // on the next line throws.
            Texture2D atlasTexture = Resources.Load<Texture2D>(resourcePath);
            atlasTexture.filterMode = FilterMode.Bilinear;
            atlasTexture.wrapMode = TextureWrapMode.Clamp;
            // Cached under the atlas name so GetAtlasTexture finds it next time.
            textures.Add(atlasName, atlasTexture);

            return atlasTexture;
        }

        private Texture2D GetResourceTexture(string fileId)
        {
            Texture2D resourceTexture = Resources.Load<Texture2D>(PathUtility.Object2DResourcePath + fileId);

            if (resourceTexture == null)
            {
                resourceTexture = Resources.Load<Texture2D>(PathUtility.TextureResourcePath + fileId);
            }

            return resourceTexture;
        }

        private Texture2D GetFileTexture(string fileId)
        {
            Texture2D fileTexture = null;
            File file = Application.SystemServices.Repositories.GetFile(fileId);
            if (file != null)
            {
                // Starts as 1x1; LoadImage resizes it to the decoded image's dimensions.
                fileTexture = new Texture2D(1, 1);
                fileTexture.LoadImage(file.GetData());
            }

            return fileTexture;
        }

        private Texture2D GetMissingTexture()
        {
            return Resources.Load<Texture2D>("MissingTexture");
        }

        private AtlasTexture CreateSingleTextureAtlas(Texture2D sourceTexture, string fileID)
        {
            // Covers the whole texture with the device's atlas scale, so a 128x64 image gives a
            // rect at 0,0 sized 128 by 64.
            return new AtlasTexture()
            {
                AtlasName = fileID,
                AtlasRect = new AtlasRect() { x = 0, y = 0, w = sourceTexture.width, h = sourceTexture.height },
                AtlasScale = atlasScale
            };
        }

        /// <summary>
        /// Builds new materials bound to the texture for one shader state, setting the _Color,
        /// _Blend and _Transparency shader properties per state. Both selected states return two
        /// materials; all other states return one.
        /// </summary>
        private Material[] CreateMaterialArray(ShaderState renderState, Texture2D texture)
        {
            Material[] materials;
            switch(renderState)
            {
                // A cutoff pass at the standard render queue, plus a green-tinted overlay at the
                // selected queue.
                case ShaderState.Selected:
                    Material selectedOutline = new Material(Shaders.ItemSelectedCutoff);
                    selectedOutline.mainTexture = texture;
                    selectedOutline.renderQueue = RenderOrders.StandardObject2D;

                    Material selected = new Material(Shaders.ItemSelected);
                    selected.SetColor("_Color", new Color(0, 1, 0));
                    selected.SetFloat("_Blend", 0.7f);
                    selected.SetFloat("_Transparency", 0.7f);
                    selected.mainTexture = texture;
                    selected.renderQueue = RenderOrders.SelectedObject2D;

                    materials = new Material[]
                    {
                        selectedOutline,
                        selected
                    };
                    break;

                // Same two-pass layout as Selected, but tinted blue and with a colored shader for
                // the first pass.
                case ShaderState.SelectedDelivery:
                    Material deliveryOutline = new Material(Shaders.ItemSelectedColored);
                    deliveryOutline.mainTexture = texture;
                    deliveryOutline.SetColor("_Color", new Color(0, 0, 1));
                    deliveryOutline.SetFloat("_Blend", 0.65f);
                    deliveryOutline.SetFloat("_Transparency", 1);
                    deliveryOutline.renderQueue = RenderOrders.StandardObject2D;

                    Material deliverySelected = new Material(Shaders.ItemSelected);
                    deliverySelected.SetColor("_Color", new Color(0, 0, 1));
                    deliverySelected.SetFloat("_Blend", 0.7f);
                    deliverySelected.SetFloat("_Transparency", 0.7f);
                    deliverySelected.mainTexture = texture;
                    deliverySelected.renderQueue = RenderOrders.SelectedObject2D;

                    materials = new Material[]
                    {
                        deliveryOutline,
                        deliverySelected
                    };
                    break;

                case ShaderState.Colored:
                    Material colored = new Material(Shaders.ItemColored);
                    colored.mainTexture = texture;
                    colored.SetColor("_Color", new Color(0, 0, 1));
                    colored.SetFloat("_Blend", 0.65f);
                    colored.SetFloat("_Transparency", 1);
                    colored.renderQueue = RenderOrders.StandardObject2D;

                    materials = new Material[]
                    {
                        colored
                    };
                    break;

                case ShaderState.ColoredBlend:
                    Material coloredBlend = new Material(Shaders.ItemColoredBlend);
                    coloredBlend.mainTexture = texture;
                    coloredBlend.SetColor("_Color", new Color(0, 0, 0));
                    coloredBlend.SetFloat("_Blend", 0.4f);
                    coloredBlend.SetFloat("_Transparency", 1);
                    coloredBlend.renderQueue = RenderOrders.StandardObject2D;

                    materials = new Material[]
                    {
                        coloredBlend
                    };
                    break;

                case ShaderState.ColoredOverlay:
                    Material coloredOverlay = new Material(Shaders.ItemColoredOverlay);
                    coloredOverlay.mainTexture = texture;
                    coloredOverlay.SetColor("_Color", new Color(1, 0, 0));
                    coloredOverlay.SetFloat("_Blend", 0.2f);
                    coloredOverlay.SetFloat("_Transparency", 1);
                    coloredOverlay.renderQueue = RenderOrders.StandardObject2D;

                    materials = new Material[]
                    {
                        coloredOverlay
                    };
                    break;

                // Ghost and Invalid share the same red-tinted, partly transparent material; only
                // Ghost bypasses the cache.
                case ShaderState.Ghost:
                case ShaderState.Invalid:
                    Material ghostInvalid = new Material(Shaders.ItemInvalid);
                    ghostInvalid.mainTexture = texture;
                    ghostInvalid.SetColor("_Color", new Color(1, 0, 0));
                    ghostInvalid.SetFloat("_Blend", 0.65f);
                    ghostInvalid.SetFloat("_Transparency", 0.85f);
                    ghostInvalid.renderQueue = RenderOrders.StandardObject2D;

                    materials = new Material[]
                    {
                        ghostInvalid
                    };
                    break;

                case ShaderState.Normal:
                    Material standard = new Material(Shaders.ItemStandard);
                    standard.mainTexture = texture;
                    standard.renderQueue = RenderOrders.StandardObject2D;

                    materials = new Material[]
                    {
                        standard
                    };
                    break;

                // Unhandled states log a warning and fall back to the standard material.
                default:
                    Debug.LogWarning("Warning: Attempting to create a material using an unimplemented state!");
                    Material defaultMaterial = new Material(Shaders.ItemStandard);
                    defaultMaterial.mainTexture = texture;
                    defaultMaterial.renderQueue = RenderOrders.StandardObject2D;

                    materials = new Material[]
                    {
                        defaultMaterial
                    };
                    break;
            }

            return materials;
        }
    }
}
