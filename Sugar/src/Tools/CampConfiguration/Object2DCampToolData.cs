/*
 * Copies a placed 2D world object's local position, orientation, name and asset type from its
 * controller into flat, settable properties that hold plain values.
 */
using Sugar.WorldObjects;

namespace Sugar.Tools.CampConfiguration
{
public class Object2DCampToolData
{
    public Object2DCampToolData() { }

    /// <summary>
    /// Chains to the parameterless constructor, then copies x, y and z into separate floats; the
    /// controller's RenderedItem and ToolData must be non-null or this throws.
    /// </summary>
    public Object2DCampToolData(Object2DController controller) : this()
    {
        this.XPosition = controller.RenderedItem.LocalPosition.x;
        this.YPosition = controller.RenderedItem.LocalPosition.y;
        this.ZPosition = controller.RenderedItem.LocalPosition.z;
        this.LocalOrientation = controller.RenderedItem.GetLocalOrientation();
	    this.Name = controller.ToolData.Name;
        this.AssetType = controller.ToolData.AssetType;
    }

    public string AssetType { get; set; }

    public float XPosition { get; set; }

    public float YPosition { get; set; }

    public float ZPosition { get; set; }

    public int LocalOrientation { get; set; }

    public string Name { get; set; }
}
}
