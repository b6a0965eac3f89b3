/*
 * Groups three settable CommonTexture values: house top, house joint and house cross-section.
 */
using UnityEngine;

namespace Sugar.Common
{
    public class CommonTextures
    {
        public CommonTexture HouseTop { get; set; }
        public CommonTexture HouseJoint { get; set; }
        public CommonTexture HouseCrossSection { get; set; }
    }
}
