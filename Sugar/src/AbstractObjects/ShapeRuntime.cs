namespace Sugar.AbstractObjects
{
    /// <summary>
    /// A stored rectangle on the ground: Left and Top place it, Width and Height size it. Plots, spaces, floors, camps
    /// and door ways keep their outline in one.
    /// </summary>
    public class ShapeRuntime : Entity
    {
        public float Left { get; set; }

        public float Top { get; set; }

        public float Width { get; set; }

        public float Height { get; set; }

        public ShapeRuntime()
        {
        }

        public ShapeRuntime(float left, float top, float width, float height)
        {
            Left = left;
            Top = top;
            Width = width;
            Height = height;
        }
    }
}
