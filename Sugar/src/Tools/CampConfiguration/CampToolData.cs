using System.Collections.Generic;

namespace Sugar.Tools.CampConfiguration
{
/// <summary>
/// One camp layout as the camp tool writes it (JSON under Resources/Camps, named type and level, e.g.
/// KnightCamp1): the camp's size in tiles, its position, and the items placed in it.
/// </summary>
public class CampToolData
{
    public string Type { get; set; }

    public int Level { get; set; }

    public float Width { get; set; }

    public float Height { get; set; }

    public float XPosition { get; set; }

    public float YPosition { get; set; }

    public float ZPosition { get; set; }

    public List<Object2DCampToolData> Items { get; set; } = new List<Object2DCampToolData>();
}
}
