/*
 * Global registry of shaders and common material property values, filled by Init and read through
 * static properties afterwards. Init looks up each shader by name with Shader.Find, so every
 * property stays null until Init runs, and stays null afterwards for any name Unity cannot find,
 * such as a shader not included in the build. Init also creates one MaterialPropertyBlock shared
 * by all callers and three property maps keyed by shader property name.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Sugar.Common
{
    public static class Shaders
    {
        /// <summary>
        /// One instance shared across the program; its values persist between uses, so callers set
        /// every property they depend on before applying it.
        /// </summary>
        public static MaterialPropertyBlock MaterialPropertyBlock { get; private set; }

        public static Shader GenericColoredTransparent { get; set; }

        public static Shader Diffuse { get; set; }

        public static Shader UnlitTexture { get; set; }

        public static Shader OrderedDiffuse { get; set; }

        public static Shader OrderedUnlitTexture { get; set; }

        public static Shader OrderedUnlitTransparent { get; set; }

        public static Shader OrderedVertexLit { get; set; }

        public static Shader OrderedColored { get; set; }

        public static Shader OrderedColoredBlend { get; set; }

        public static Shader ItemStandard { get; set; }

        public static Shader ItemInvalid { get; set; }

        public static Shader ItemColored { get; set; }

        public static Shader ItemColoredBlend { get; set; }

        public static Shader ItemColoredOverlay { get; set; }

        public static Shader ItemSelectedCutoff { get; set; }

        public static Shader ItemSelectedColored { get; set; }

        public static Shader ItemSelected { get; set; }

        public static Shader FloorHighlight { get; set; }

        public static Shader FloorUnlitLayered { get; set; }

        public static Shader SelectionMesh { get; set; }

        public static Shader World { get; set; }

        public static Shader Plot { get; set; }

        /// <summary>
        /// Maps shader property names to values; the value type differs per key, a Color for _Color
        /// and a float for _Transparency.
        /// </summary>
        public static Dictionary<string, object> WhiteParams { get; set; }

        public static Dictionary<string, object> BlueParams { get; set; }

        public static Dictionary<string, object> RedParams { get; set; }

        public static void Init()
        {
            // Calling Init again replaces every shader reference and map with fresh lookups and
            // new objects.
            MaterialPropertyBlock = new MaterialPropertyBlock();
            GenericColoredTransparent = Shader.Find("Generic/ColoredTransparent");
            Diffuse = Shader.Find("Mobile/Diffuse");
            UnlitTexture = Shader.Find("Unlit/Texture");
            OrderedDiffuse = Shader.Find("Sugar/Ordered/Diffuse");
            OrderedUnlitTexture = Shader.Find("Sugar/Ordered/Unlit/Texture");
            OrderedUnlitTransparent = Shader.Find("Sugar/Ordered/Unlit/Transparent");
            OrderedVertexLit = Shader.Find("Sugar/Ordered/VertexLit");
            OrderedColored = Shader.Find("Sugar/Ordered/Colored");
            OrderedColoredBlend = Shader.Find("Sugar/Ordered/ColoredBlend");
            ItemStandard = Shader.Find("Sugar/Item/Standard");
            ItemInvalid = Shader.Find("Sugar/Item/Invalid");
            ItemColored = Shader.Find("Sugar/Item/Colored");
            ItemColoredBlend = Shader.Find("Sugar/Item/ColoredBlend");
            ItemColoredOverlay = Shader.Find("Sugar/Item/ColoredOverlay");
            ItemSelectedCutoff = Shader.Find("Sugar/Item/SelectedCutoff");
            ItemSelectedColored = Shader.Find("Sugar/Item/SelectedColored");
            ItemSelected = Shader.Find("Sugar/Item/Selected");
            FloorHighlight = Shader.Find("Sugar/Floor/Highlight");
            FloorUnlitLayered = Shader.Find("Sugar/Floor/UnlitLayered");
            SelectionMesh = Shader.Find("Sugar/SelectionMesh");
            World = Shader.Find("Sugar/World");
            Plot = Shader.Find("Sugar/Plot");

            //Populate dictionaries of common property maps
            WhiteParams = new Dictionary<string, object>();
            // White is fully opaque; the blue and red maps use the three-argument Color
            // constructor, whose alpha defaults to 1, and add a separate _Transparency value of
            // 0.95.
            WhiteParams.Add("_Color", new Color(1, 1, 1, 1));

            BlueParams = new Dictionary<string, object>();
            BlueParams.Add( "_Color", new Color( 0, 0, 1f ) );
            BlueParams.Add( "_Transparency", 0.95f );
            RedParams = new Dictionary<string, object>();
            RedParams.Add( "_Color", new Color( 1f, 0, 0 ) );
            RedParams.Add( "_Transparency", 0.95f );
        }
    }
}
