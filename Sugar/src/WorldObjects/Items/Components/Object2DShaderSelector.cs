/*
 * Chooses the shader state and shader parameters for a 2D object. The parameterless GetShader
 * gathers flags from the rendered object, its controller and the global game state into a Params
 * object. It then passes them to GetShader(Params), which walks a fixed priority list and returns
 * the first matching configuration. Because that decision only reads Params, it can be evaluated
 * without a rendered object.
 */
using System.Collections.Generic;
using UnityEngine;
using Sugar.WorldObjects.Camps;
using Sugar.WorldObjects.Items.Specialty;


namespace Sugar.WorldObjects.Items.Components {
  /// <summary>
  /// ShaderParams stays null for states that need no parameters.
  /// </summary>
  public class ShaderStateConfig {
    public ShaderState ShaderState { get; set; }

    public Dictionary<string, object> ShaderParams { get; set; }
  }

  public class Object2DShaderSelector : IShaderSelector {
    private IRenderedObject2D renderedObj;

    public Object2DShaderSelector(IRenderedObject2D renderedObject2D) {
      renderedObj = renderedObject2D;
    }

    public ShaderStateConfig GetShader() {
      Params p = new Params();
      p.InvalidLocation = renderedObj.InvalidLocation;
      // Counts as selected only when the interactive state is exactly "Selected".
      p.Selected = (renderedObj.Object2DController.InteractiveState.Current == "Selected");
      p.PlotObject = renderedObj.Object2DController.PlotObject;
      p.ImmutableObject = renderedObj.Object2DController.Immutable;
      p.ItemState = renderedObj.Object2DController.State.Current;
      p.GameState = Application.SystemServices.GlobalData.GameState.Current;
      p.Shade = renderedObj.Shade;

      // CampCoffer is only set here; the Params constructor leaves it false.
      CofferController cc = renderedObj.Controller as CofferController;
      if (cc != null &&
          cc.Parent is CampController) {
        p.CampCoffer = true;
      }

      return GetShader(p);
    }

    /// <summary>
    /// Earlier branches win: build mode, then a non-white shade, camp coffers, invalid location,
    /// selection, delivery or accept state, plot objects and immutable objects. Example: a selected
    /// item in an invalid location gets Invalid, but in build mode it gets the Colored build tint.
    /// </summary>
    public ShaderStateConfig GetShader(Params p) {
      ShaderStateConfig cfg = new ShaderStateConfig();
      if (p.GameState == "Build") {
        cfg.ShaderState = ShaderState.Colored;
        cfg.ShaderParams = new Dictionary<string, object>();
        cfg.ShaderParams.Add("_Blend", 0.92f);
        cfg.ShaderParams.Add("_Transparency", 1.0f);
        // Within build mode, immutable wins over plot when both flags are set.
        if (p.ImmutableObject) {
          cfg.ShaderParams.Add("_Color", new Color(0.06f, 0.08f, 0.13f));
        }
        else if (p.PlotObject) {
          cfg.ShaderParams.Add("_Color", new Color(0.075f, 0.095f, 0.16f)); // Blue.
        }
        else {
          cfg.ShaderParams.Add("_Color", new Color(0.09f, 0.11f, 0.19f));
        }
      }
      else if (p.Shade != Color.white) {
        cfg.ShaderState = ShaderState.ColoredBlend;
        cfg.ShaderParams = new Dictionary<string, object>();
        cfg.ShaderParams.Add("_Color", p.Shade);
        cfg.ShaderParams.Add("_Blend", 0.3f);
        cfg.ShaderParams.Add("_Transparency", 1.0f);
      }
      else if (p.CampCoffer) {
        cfg.ShaderState = ShaderState.Normal;
      }
      else if (p.InvalidLocation) {
        cfg.ShaderState = ShaderState.Invalid;
      }
      else if (p.Selected) {
        // Selected plot objects get a yellow overlay instead of the selection shader.
        if (p.PlotObject) {
          cfg.ShaderState = ShaderState.ColoredOverlay;
          cfg.ShaderParams = new Dictionary<string, object>();
          cfg.ShaderParams.Add("_Color", (Color) new Color32(255, 254, 158, 255)); // Yellow.
          cfg.ShaderParams.Add("_Blend", 0.4f);
          cfg.ShaderParams.Add("_Transparency", 1.0f);
        }
        else if (p.ItemState == "Delivery" || p.ItemState == "Accept") {
          cfg.ShaderState = ShaderState.SelectedDelivery;
        }
        else {
          cfg.ShaderState = ShaderState.Selected;
        }
      }
      else if (p.ItemState == "Delivery" || p.ItemState == "Accept") {
        cfg.ShaderState = ShaderState.Colored;
        cfg.ShaderParams = new Dictionary<string, object>();
        cfg.ShaderParams.Add("_Color", new Color(0.0f, 0.0f, 1.0f));
        cfg.ShaderParams.Add("_Blend", 0.65f);
        cfg.ShaderParams.Add("_Transparency", 1.0f);
      }
      else if (p.PlotObject) {
        cfg.ShaderState = ShaderState.ColoredBlend;
        cfg.ShaderParams = new Dictionary<string, object>();
        cfg.ShaderParams.Add("_Color", new Color(0.0f, 0.0f, 0.0f));
        cfg.ShaderParams.Add("_Blend", 0.3f);
        cfg.ShaderParams.Add("_Transparency", 1.0f);
      }
      else if (p.ImmutableObject) {
        cfg.ShaderState = ShaderState.ColoredBlend;
        cfg.ShaderParams = new Dictionary<string, object>();
        cfg.ShaderParams.Add("_Color", new Color(0.0f, 0.0f, 0.0f));
        cfg.ShaderParams.Add("_Blend", 0.7f);
        cfg.ShaderParams.Add("_Transparency", 1.0f);
      }
      else {
        cfg.ShaderState = ShaderState.Normal;
      }

      return cfg;
    }

    /// <summary>
    /// Inputs to GetShader(Params); CampCoffer is not a constructor argument, so callers set it
    /// separately.
    /// </summary>
    public class Params {
      public Params() { }

      public Params(bool invalidLocation, bool selected, bool plotObject, bool immutableObject, string gameState, string itemState, Color shade) {
        InvalidLocation = invalidLocation;
        Selected = selected;
        PlotObject = plotObject;
        ImmutableObject = immutableObject;
        GameState = gameState;
        ItemState = itemState;
        Shade = shade;
      }

      public bool InvalidLocation { get; set; }

      public bool Selected { get; set; }

      public bool PlotObject { get; set; }

      public bool ImmutableObject { get; set; }

      public string GameState { get; set; }

      public string ItemState { get; set; }

      public bool CampCoffer { get; set; }

      public Color Shade { get; set; }
    }
  }
}
