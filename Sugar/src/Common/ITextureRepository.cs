using Sugar.AbstractObjects;
using Sugar.WorldObjects;
using Sugar.WorldObjects.Items;
using UnityEngine;

namespace Sugar.Common
{
    /// <summary>
    /// Lookups go by file id.
    /// </summary>
    public interface ITextureRepository
    {
        /// <summary>
        /// Find the recently downloaded/cached packages/[filename]
        /// </summary>
        AtlasTexture GetTexture(string fileId);

        /// <summary>
        /// Return a component array of three materials: normal, highlight, and error
        /// </summary>
        Material[] GetMaterialArray(Texture2D texture, ShaderState renderState = ShaderState.Normal);
    }
}
