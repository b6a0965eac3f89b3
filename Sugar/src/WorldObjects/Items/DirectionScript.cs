/*
 * Renders one facing direction of a 2D item. It holds animation loops of sprites per state, shows
 * the selected state's frame and advances multi-frame loops in Update. Instances are pooled:
 * Create takes one from a static pool, and Initialize attaches it under the parent item with a
 * rotation and corner offset for its direction. Destroy releases its sprites and returns it to the
 * pool under a hidden container. Images must be added with AddImage before SelectState names that
 * state, and the state name itself lives on the parent rendered item.
 */
using System.Collections.Generic;
using Sugar.Common;
using UnityEngine;


namespace Sugar.WorldObjects.Items {
  public class DirectionScript : MonoBehaviour {
    /// <summary>
    /// Given ConstructNewScript as its factory for new instances.
    /// </summary>
    private static Pool<DirectionScript> directionScriptPool = new Pool<DirectionScript>(ConstructNewScript);
    private static GameObject poolContainer;
    public float alpha = 1.0f;
    /// <summary>
    /// Keyed by lowercased state name; AddImage and SelectState both lowercase, so lookups ignore
    /// case.
    /// </summary>
    private readonly Dictionary<string, AnimationLoop> animations = new Dictionary<string, AnimationLoop>();
    private AnimationCompleteHandler animationComplete;
    private AnimationLoop currentAnimation;
    /// <summary>
    /// Guards Destroy so an instance is not returned to the pool twice; Initialize clears it on
    /// reuse.
    /// </summary>
    private bool isDestroyed = false;
    private MeshRenderer meshRenderer;

    public IRenderedObject2D ParentRenderedItem { get; private set; }

    public GameObject UnityGameObject {
      get { return gameObject; }
    }

    public Direction DirectionName { get; private set; }

    public string CurrentStateName {
      get { return ParentRenderedItem.GetState(); }
      set { ParentRenderedItem.SetState(value); }
    }

    public ItemSprite CurrentSprite { get; private set; }

    public int CurrentFrame {
      get { return (currentAnimation == null) ? 0 : currentAnimation.CurrentFrame; }
      set {
        if (currentAnimation != null) {
          // An out-of-range frame only logs a warning and is still assigned.
          if (currentAnimation.FrameCount <= value) {
            Application.LogWarning("Current frame exceeds framecount.");
          }
          currentAnimation.CurrentFrame = value;
        }
      }
    }

    public float Alpha {
      get { return alpha; }
      set { alpha = value; }
    }

    public int FrameCount {
      get { return (currentAnimation == null) ? 0 : currentAnimation.FrameCount; }
    }

    public bool IsNorth {
      get { return DirectionName == Direction.North; }
    }

    public bool IsSouth {
      get { return DirectionName == Direction.South; }
    }

    public bool IsEast {
      get { return DirectionName == Direction.East; }
    }

    public bool IsWest {
      get { return DirectionName == Direction.West; }
    }

    /// <summary>
    /// Created on first use, inactive and far below the scene, so pooled instances parked under it
    /// are inactive and out of view.
    /// </summary>
    private static GameObject PoolContainer {
      get {
        if (poolContainer == null) {
          poolContainer = new GameObject("DirectionScript Pool");
          poolContainer.transform.position = new Vector3(0, -1000, 0);
          poolContainer.SetActive(false);
        }

        return poolContainer;
      }
    }

    public event AnimationCompleteHandler AnimationComplete {
      add { animationComplete += value; }
      remove { animationComplete -= value; }
    }

    public static DirectionScript Create(IRenderedObject2D parent, ArtAssetObject toolData, Direction directionName) {
      DirectionScript newDirectionScript = directionScriptPool.Get(null);
      newDirectionScript.Initialize(parent, toolData, directionName);
      return newDirectionScript;
    }

    public void Initialize(IRenderedObject2D parent, ArtAssetObject toolData, Direction directionName) {
      gameObject.name = directionName.ToString();

      DirectionName = directionName;
      ParentRenderedItem = parent;
      transform.parent = parent.UnityGameObject.transform;
      meshRenderer.enabled = true;

      isDestroyed = false;

      // Yaw is -90 degrees per step plus -45, then a 30-degree tilt about local X. Example: North
      // has offset 2, so it turns -225 degrees.
      int rotationOffset = GetBaseRotation();

      transform.localRotation = Quaternion.identity;
      transform.Rotate(Vector3.up, rotationOffset * -90.0f - 45, Space.Self);
      transform.Rotate(30, 0, 0, Space.Self);

      // Each direction sits at a different corner of the item's bounds, divided by TilesPerMeter:
      // West at (X,0,0), North at (X,0,Z), East at (0,0,Z), South at the origin. Example: bounds
      // X=4 with 2 tiles per meter puts West at x=2.
      switch (rotationOffset) {
        case 3:
          transform.localPosition = new Vector3(toolData.Bounds.X/Constants.TilesPerMeter, 0, 0);
          break;
        case 2:
          transform.localPosition = new Vector3(toolData.Bounds.X/Constants.TilesPerMeter, 0, toolData.Bounds.Z/Constants.TilesPerMeter);
          break;
        case 1:
          transform.localPosition = new Vector3(0, 0, toolData.Bounds.Z/Constants.TilesPerMeter);
          break;
        default:
          transform.localPosition = Vector3.zero;
          break;
      }
    }

    /// <summary>
    /// Builds the object the pool hands out: a mesh with arrays for seven vertices and six
    /// triangles, left zeroed here, and a renderer with shadows turned off.
    /// </summary>
    private static DirectionScript ConstructNewScript() {
      GameObject gameObject = new GameObject();
      DirectionScript toolScript = gameObject.AddComponent<DirectionScript>();
      MeshFilter meshFilter = gameObject.AddComponent<MeshFilter>();

      var mesh = new Mesh();
      mesh.vertices = new Vector3[7];
      mesh.triangles = new int[18];
      mesh.uv = new Vector2[7];
      mesh.uv2 = new Vector2[7];

      meshFilter.sharedMesh = mesh;

      MeshRenderer meshRenderer = gameObject.AddComponent<MeshRenderer>();
      meshRenderer.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
      meshRenderer.receiveShadows = false;
      toolScript.meshRenderer = meshRenderer;

      return toolScript;
    }

    /// <summary>
    ///  Returns the base rotation where south is 0, and each step counter clockwise is 1 more.
    /// </summary>
    private int GetBaseRotation() {
      int rotation = 0;

      switch (DirectionName) {
        case Direction.South:
          rotation = 0;
          break;
        case Direction.East:
          rotation = 1;
          break;
        case Direction.North:
          rotation = 2;
          break;
        case Direction.West:
          rotation = 3;
          break;
      }

      return rotation;
    }

    /// <summary>
    /// The first image for a state creates its loop and registers the state with the parent's
    /// behavior, if any; later images append frames in call order.
    /// </summary>
    public void AddImage(string stateName, ItemSprite sprite) {
      string stateNameLower = stateName.ToLower();
      if (!animations.ContainsKey(stateNameLower)) {
        animations.Add(stateNameLower, new AnimationLoop());

        // If a behavior is attached, register this state.
        if (ParentRenderedItem.Behavior != null) {
          ParentRenderedItem.Behavior.RegisterState(stateNameLower);
        }
      }

      animations[stateNameLower].AddSprite(sprite);
    }

    /// <summary>
    /// Throws if no image was added for the state, because the dictionary indexer is used. Only
    /// loops with more than one frame become currentAnimation and animate in Update; a single frame
    /// is shown statically and the frame argument is ignored.
    /// </summary>
    public void SelectState(string stateName, float newAlpha = 1, int frame = 0) {
      CurrentStateName = stateName.ToLower();

      AnimationLoop animation = animations[CurrentStateName];
      Alpha = newAlpha;
      if (animation.FrameCount > 1) {
        animation.CurrentFrame = frame;
        currentAnimation = animation;
        ShowSprite(animation.Frames[frame]);
      }
      else {
        currentAnimation = null;
        ShowSprite(animation.Frames[0]);
      }
    }

    public void SetSortOrder(int sortOrder) {
      meshRenderer.sortingOrder = sortOrder;
    }

    /// <summary>
    /// Fraction of the loop shown so far: frame 3 of 12 gives 0.25, and static images report 0.
    /// </summary>
    public float GetProgress() {
      float progress = 0f;
      if (currentAnimation != null) {
        progress = (float) currentAnimation.CurrentFrame/currentAnimation.FrameCount;
      }

      return progress;
    }

    /// <summary>
    /// Animation pauses while the game state is "Loading". Any exception in a frame step is caught
    /// and logged, so that frame is skipped and Update keeps running.
    /// </summary>
    private void Update() {
      if (Application.SystemServices.GlobalData.GameState.Current != "Loading") {
        if (currentAnimation != null) {
          try {
            AnimationLoop.GetNextSpriteResult res = currentAnimation.GetNextSprite();
            ShowSprite(res.Sprite);

            if (res.Complete == true && animationComplete != null) {
              animationComplete();
            }
          }
          catch {
            Application.LogWarning("Possible race condition.");
          }
        }
      }
    }

    /// <summary>
    /// Alpha is pushed to each sprite as it is shown, so a change to Alpha takes effect on the next
    /// frame shown.
    /// </summary>
    private void ShowSprite(ItemSprite sprite) {
      CurrentSprite = sprite;
      CurrentSprite.Alpha = alpha;
      Render();
    }

    /// <summary>
    /// Applies the parent's current shader state to the sprite shown last.
    /// </summary>
    public void Render() {
      CurrentSprite.SetShaderState(ParentRenderedItem.CurrentShaderState);
    }

    /// <summary>
    /// Destroys every sprite, drops handlers and animations, resets alpha and parks the object
    /// under the pool container before returning it to the pool.
    /// </summary>
    public void Destroy() {
      if (!isDestroyed) {
        foreach (AnimationLoop animation in animations.Values) {
          for (int i = 0, count = animation.Frames.Count; i < count; ++i) {
            ItemSprite sprite = animation.Frames[i];
            sprite.Destroy();
          }
          animation.Frames.Clear();
        }

        animationComplete = null;
        animations.Clear();
        currentAnimation = null;

        alpha = 1f;
        transform.SetParent(PoolContainer.transform);
        transform.localPosition = Vector3.zero;
        directionScriptPool.Return(this);

        isDestroyed = true;
      }
    }

    public delegate void AnimationCompleteHandler();
  }
}
