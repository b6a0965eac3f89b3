/*
 * Shader selector for NPCs that returns the Normal state with no shader parameters on every call,
 * whatever the rendered object's state.
 */
using Sugar.WorldObjects.Items.Components;


namespace Sugar.WorldObjects.Items.Specialty.Npc {
	public class NpcShaderSelector : IShaderSelector {

		private IRenderedObject2D renderedObj;

		public NpcShaderSelector(IRenderedObject2D renderedObject2D) {
			renderedObj = renderedObject2D;
		}

		public ShaderStateConfig GetShader() {
			return new ShaderStateConfig() { ShaderState = ShaderState.Normal };
		}
	}
}
