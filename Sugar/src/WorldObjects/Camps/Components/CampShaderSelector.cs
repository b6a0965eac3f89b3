/*
 * Chooses how a rendered camp is shaded. The parameterless GetShader reads the camp's
 * invalid-location flag, its interactive selection state, the global game state, the plot flag and
 * the tap flag into a Params snapshot. It then passes that snapshot to GetShader(Params), which
 * walks a fixed priority chain. The result is a ShaderStateConfig naming a shader state plus
 * optional shader parameters. Keeping the snapshot apart from the decision lets the rule chain run
 * on hand-built Params.
 */
using System.Collections.Generic;
using UnityEngine;
using Sugar.WorldObjects.Items;
using Sugar.WorldObjects.Items.Components;


namespace Sugar.WorldObjects.Camps.Components {
	public class CampShaderSelector : IShaderSelector {

		/// <summary>
		/// Snapshot of the decision inputs. The empty constructor leaves GameState null and every
		/// flag false, and that combination falls through to Normal.
		/// </summary>
		public class Params {

			public Params() { }

			public Params(bool invalidLocation, bool selected, string gameState, bool plotObject, bool tapped) {
				InvalidLocation = invalidLocation;
				Selected = selected;
				GameState = gameState;
				PlotObject = plotObject;
				Tapped = tapped;
			}

			public bool InvalidLocation { get; set; }
			public bool Selected { get; set; }
			public string GameState { get; set; }
			public bool PlotObject { get; set; }
			public bool Tapped { get; set; }
		}

		private RenderedCampScript renderedCamp;

		public CampShaderSelector(RenderedCampScript renderedCamp) {
			this.renderedCamp = renderedCamp;
		}

		public ShaderStateConfig GetShader() {
			var p = new Params ();
			p.InvalidLocation = renderedCamp.InvalidLocation;
			// Selected is true only when the interactive state string is exactly "Selected".
			p.Selected = renderedCamp.CampController.InteractiveState.Current == "Selected";
			p.GameState = Application.SystemServices.GlobalData.GameState.Current;
			p.PlotObject = renderedCamp.CampController.PlotObject;
			p.Tapped = renderedCamp.TapInProgress;
			return GetShader (p);
		}

		/// <summary>
		/// The first matching branch wins, in this order: Build mode, invalid location, selected in
		/// Design mode, tapped, plot object, then Normal. So a camp in Build mode never shows
		/// Invalid, and an invalid camp never shows the tapped tint. ShaderParams stays null for
		/// Invalid, Selected and Normal.
		/// </summary>
		public ShaderStateConfig GetShader(Params p) {
			var shaderStateConfig = new ShaderStateConfig ();

			if (p.GameState == "Build") {

				shaderStateConfig.ShaderState = ShaderState.Colored;
				shaderStateConfig.ShaderParams = new Dictionary<string, object> ();
				shaderStateConfig.ShaderParams.Add ("_Blend", 0.92f);
				shaderStateConfig.ShaderParams.Add ("_Transparency", 1f);

				if (p.PlotObject) {
					shaderStateConfig.ShaderParams.Add ("_Color", new Color (0.075f, 0.095f, 0.16f)); // set to be the same as the non subtracted neighborhood screen.
				} else {
					shaderStateConfig.ShaderParams.Add ("_Color", new Color (0.09f, 0.11f, 0.19f));
				}

			} else if (p.InvalidLocation) {

				shaderStateConfig.ShaderState = ShaderState.Invalid;

			} else if (p.Selected && p.GameState == "Design") {

				// Selected plot objects get the same yellow overlay as the plot branch below,
				// while selected non-plot camps use the plain Selected state with no parameters.
				if (p.PlotObject) {
					shaderStateConfig.ShaderState = ShaderState.ColoredOverlay;
					shaderStateConfig.ShaderParams = new Dictionary<string, object>();
					shaderStateConfig.ShaderParams.Add("_Color", (Color)(new Color32(255, 254, 158, 255)));            //selected plot
					shaderStateConfig.ShaderParams.Add("_Blend", 0.4f);
					shaderStateConfig.ShaderParams.Add("_Transparency", 1f);

				} else {
					shaderStateConfig.ShaderState = ShaderState.Selected;
				}

			} else if (p.Tapped) {

				shaderStateConfig.ShaderState = ShaderState.ColoredBlend;
				shaderStateConfig.ShaderParams = new Dictionary<string, object>();
				shaderStateConfig.ShaderParams.Add("_Color", (Color)(new Color32(48, 15, 102, 255)));            //Tapped color
				shaderStateConfig.ShaderParams.Add("_Blend", 0.4f);
				shaderStateConfig.ShaderParams.Add("_Transparency", 1f);

			} else if (p.PlotObject) {

				// This is reached only when the camp is not selected in Design mode, so Selected
				// here means selected under another game state.
				if (p.Selected) {
					shaderStateConfig.ShaderState = ShaderState.ColoredOverlay;
					shaderStateConfig.ShaderParams = new Dictionary<string, object>();
					shaderStateConfig.ShaderParams.Add("_Color", (Color)(new Color32(255, 254, 158, 255)));            //selected plot
					shaderStateConfig.ShaderParams.Add("_Blend", 0.4f);
					shaderStateConfig.ShaderParams.Add("_Transparency", 1f);
				} else {
					// Unselected plots are darkened with a 0.3 blend toward black.
					shaderStateConfig.ShaderState = ShaderState.ColoredBlend;
					shaderStateConfig.ShaderParams = new Dictionary<string, object>();
					shaderStateConfig.ShaderParams.Add("_Color", new Color(0, 0, 0));        //Black
					shaderStateConfig.ShaderParams.Add("_Blend", 0.3f);
					shaderStateConfig.ShaderParams.Add("_Transparency", 1f);

				}

			} else {
				shaderStateConfig.ShaderState = ShaderState.Normal;
			}
			return shaderStateConfig;
		}
	}
}
