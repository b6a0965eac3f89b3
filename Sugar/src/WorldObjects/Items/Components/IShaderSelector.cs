/*
 * Picks the ShaderStateConfig that an item should render with.
 */
namespace Sugar.WorldObjects.Items.Components
{
    public interface IShaderSelector
    {
        ShaderStateConfig GetShader();
    }
}
