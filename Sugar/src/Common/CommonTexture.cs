/*
 * Holds a texture's name and file id alongside its loaded Unity Texture.
 */
using UnityEngine;

namespace Sugar.Common
{
    public class CommonTexture
    {
        public string Name { get; set; }

        public string FileId { get; set; }

        public Texture Texture { get; set; }
    }
}
