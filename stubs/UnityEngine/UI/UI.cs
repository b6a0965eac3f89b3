// Stand-in for UnityEngine.UI: plain, only what the game calls. Components hold plain state; there is
// no renderer and no layout pass, so layout settings are only recorded.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    [RequireComponent(typeof(CanvasRenderer))]
    public abstract class Graphic : UIBehaviour
    {
        private Color graphicColor = Color.white;

        public virtual Color color
        {
            get { return graphicColor; }
            set { graphicColor = value; SetVerticesDirty(); }
        }

        public virtual Material material { get; set; }

        public bool raycastTarget { get; set; } = true;

        public RectTransform rectTransform { get { return transform as RectTransform; } }

        public virtual Texture mainTexture
        {
            get { return material != null ? material.mainTexture : null; }
        }

        // No renderer rebuilds the mesh here, so the request has nothing to do.
        public virtual void SetVerticesDirty()
        {
        }

        // One quad over the rect in the graphic's colour.
        protected virtual void OnPopulateMesh(VertexHelper vh)
        {
            Rect r = rectTransform.rect;
            float[] xs = { r.xMin, r.xMin, r.xMax, r.xMax };
            float[] ys = { r.yMin, r.yMax, r.yMax, r.yMin };
            var quad = new UIVertex[4];
            for (int i = 0; i < 4; i++)
            {
                quad[i] = UIVertex.simpleVert;
                quad[i].position = new Vector3(xs[i], ys[i], 0);
                quad[i].color = color;
                quad[i].uv0.x = i < 2 ? 0 : 1;
                quad[i].uv0.y = i == 1 || i == 2 ? 1 : 0;
            }
            vh.Clear();
            vh.AddUIVertexQuad(quad);
        }

        protected virtual void OnPopulateMesh(Mesh m)
        {
            using (var vh = new VertexHelper())
            {
                OnPopulateMesh(vh);
                vh.FillMesh(m);
            }
        }
    }

    public abstract class MaskableGraphic : Graphic
    {
    }

    public class Text : MaskableGraphic
    {
        private string value = string.Empty;

        public string text
        {
            get { return value; }
            set { this.value = value ?? string.Empty; SetVerticesDirty(); }
        }

        public int fontSize { get; set; } = 14;
    }

    public class Image : MaskableGraphic
    {
        public Sprite sprite { get; set; }

        public override Texture mainTexture
        {
            get { return sprite != null ? sprite.texture : base.mainTexture; }
        }

        // The rect takes the sprite's pixel size (100 pixels per unit on both sides).
        public void SetNativeSize()
        {
            if (sprite == null)
            {
                return;
            }
            rectTransform.anchorMax = rectTransform.anchorMin;
            rectTransform.sizeDelta = new Vector2(sprite.rect.width, sprite.rect.height);
            SetVerticesDirty();
        }
    }

    public class RawImage : MaskableGraphic
    {
        public Texture texture { get; set; }

        public Rect uvRect { get; set; } = new Rect(0, 0, 1, 1);

        public override Texture mainTexture
        {
            get { return texture != null ? texture : base.mainTexture; }
        }
    }

    public struct SpriteState
    {
        public Sprite pressedSprite { get; set; }
    }

    public class Selectable : UIBehaviour
    {
        private Image targetImage;

        public bool interactable { get; set; } = true;

        // The target image; unless one is set, the Image on the same object (as the editor wires it; a placeholder has one).
        public Image image
        {
            get { return targetImage != null ? targetImage : (targetImage = gameObject.Get<Image>(0, false, gameObject.placeholder)); }
            set { targetImage = value; }
        }

        public SpriteState spriteState { get; set; }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();

        // A click on an active, interactable button runs its listeners.
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (IsActive() && interactable)
            {
                Invoke();
            }
        }

        // The listeners, all of them, whatever the first does to the button. A placeholder's (Resources.cs) also calls
        // the OnClicked of the scripts beside it: the listener a prefab gives a button in a click notifier beside it.
        internal void Invoke()
        {
            onClick.Invoke();
            foreach (MonoBehaviour b in gameObject.placeholder ? GetComponents<MonoBehaviour>() : new MonoBehaviour[0])
            {
                Engine.Send(b, "OnClicked");
            }
        }
    }

    public class Toggle : Selectable
    {
        [Serializable]
        public class ToggleEvent : UnityEvent<bool>
        {
        }
    }

    public class Slider : Selectable
    {
        private float sliderValue;

        // Kept inside the default range 0..1.
        public float value
        {
            get { return sliderValue; }
            set { sliderValue = Math.Clamp(value, 0f, 1f); }
        }
    }

    [RequireComponent(typeof(RectTransform))]
    public class ScrollRect : UIBehaviour
    {
        public RectTransform content { get; set; }
        public bool horizontal { get; set; } = true;
        public bool vertical { get; set; } = true;
        public Vector2 velocity { get; set; }
        public float horizontalNormalizedPosition { get; set; }
        public float verticalNormalizedPosition { get; set; }
    }

    [RequireComponent(typeof(Canvas))]
    public class GraphicRaycaster : BaseRaycaster
    {
        public override Camera eventCamera
        {
            get
            {
                var canvas = GetComponent<Canvas>();
                return canvas != null ? canvas.worldCamera : null;
            }
        }

        // Hits the raycast-target graphics of this canvas whose screen rect holds the pointer; the last
        // drawn (lowest in the hierarchy) comes first.
        public override void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
        {
            var canvas = GetComponent<Canvas>();
            var cam = eventCamera;
            var graphics = GetComponentsInChildren<Graphic>();
            Vector2 p = eventData.position;
            for (int i = graphics.Length - 1; i >= 0; i--)
            {
                var g = graphics[i];
                var rt = g.rectTransform;
                if (!g.raycastTarget || !g.IsActive() || rt == null || g.GetComponentInParent<Canvas>() != canvas)
                {
                    continue;
                }
                Rect r = rt.rect;
                Vector3 a = rt.TransformPoint(new Vector3(r.xMin, r.yMin, 0));
                Vector3 b = rt.TransformPoint(new Vector3(r.xMax, r.yMax, 0));
                if (cam != null)
                {
                    a = cam.WorldToScreenPoint(a);
                    b = cam.WorldToScreenPoint(b);
                }
                if (p.x >= Math.Min(a.x, b.x) && p.x <= Math.Max(a.x, b.x) && p.y >= Math.Min(a.y, b.y) && p.y <= Math.Max(a.y, b.y))
                {
                    resultAppendList.Add(new RaycastResult
                    {
                        gameObject = g.gameObject,
                        module = this,
                        index = resultAppendList.Count,
                        sortingOrder = canvas != null ? canvas.sortingOrder : 0
                    });
                }
            }
        }
    }

    public class CanvasScaler : UIBehaviour
    {
        public enum ScaleMode
        {
            ConstantPixelSize,
            ScaleWithScreenSize,
            ConstantPhysicalSize
        }

        public ScaleMode uiScaleMode { get; set; }
        public float scaleFactor { get; set; } = 1;

        // Only the constant pixel size mode is worked out: the canvas takes the scale factor each frame.
        protected virtual void Update()
        {
            var canvas = GetComponent<Canvas>();
            if (canvas != null && uiScaleMode == ScaleMode.ConstantPixelSize)
            {
                canvas.scaleFactor = scaleFactor;
            }
        }
    }

    public class LayoutElement : UIBehaviour
    {
        // -1 means "not set", as in the engine.
        public float minHeight { get; set; } = -1;
        public float preferredWidth { get; set; } = -1;
        public float preferredHeight { get; set; } = -1;
    }

    [RequireComponent(typeof(RectTransform))]
    public class ContentSizeFitter : UIBehaviour
    {
        public enum FitMode
        {
            Unconstrained,
            MinSize,
            PreferredSize
        }

        public FitMode horizontalFit { get; set; }
    }

    [RequireComponent(typeof(RectTransform))]
    public abstract class LayoutGroup : UIBehaviour
    {
        public TextAnchor childAlignment { get; set; }
    }

    public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
    {
        public float spacing { get; set; }
        public bool childForceExpandWidth { get; set; } = true;
        public bool childForceExpandHeight { get; set; } = true;
    }

    public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup
    {
    }

    [RequireComponent(typeof(RectTransform))]
    public class AspectRatioFitter : UIBehaviour
    {
        public enum AspectMode
        {
            None,
            WidthControlsHeight,
            HeightControlsWidth,
            FitInParent,
            EnvelopeParent
        }

        public AspectMode aspectMode { get; set; }
        public float aspectRatio { get; set; } = 1;
    }

    // Collects vertices and triangles for a mesh: each quad is two triangles (0,1,2) and (2,3,0).
    public class VertexHelper : IDisposable
    {
        private readonly List<UIVertex> vertices = new List<UIVertex>();
        private readonly List<int> indices = new List<int>();

        public void Clear()
        {
            vertices.Clear();
            indices.Clear();
        }

        public void AddUIVertexQuad(UIVertex[] verts)
        {
            int start = vertices.Count;
            vertices.AddRange(verts);
            indices.AddRange(new[] { start, start + 1, start + 2, start + 2, start + 3, start });
        }

        public void FillMesh(Mesh mesh)
        {
            var positions = new Vector3[vertices.Count];
            var uvs = new Vector2[vertices.Count];
            var colors = new Color32[vertices.Count];
            for (int i = 0; i < vertices.Count; i++)
            {
                positions[i] = vertices[i].position;
                uvs[i] = vertices[i].uv0;
                colors[i] = vertices[i].color;
            }
            mesh.Clear();
            mesh.vertices = positions;
            mesh.uv = uvs;
            mesh.colors32 = colors;
            mesh.triangles = indices.ToArray();
        }

        public void Dispose()
        {
            Clear();
        }
    }

    // The outline effect of a text: its colour, plain state.
    public class Outline : MonoBehaviour
    {
        public Color effectColor = new Color(0f, 0f, 0f, 0.5f);
    }
}
