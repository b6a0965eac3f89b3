namespace Sugar
{
    /// <summary>
    /// Render queue values of the world's materials, back to front: ground, plots and floors, camps, items,
    /// then the build-mode overlays on top.
    /// </summary>
    public static class RenderOrders
    {
        public const int World = 3000;
        public const int WorldGrid = 3001;
        public const int WorldDetail = 3002;
        public const int WorldEdge = 3004;
        public const int Plots = 3005;
        public const int Floors = 3006;
        public const int FloorHighlight = 3007;
        public const int Camps = 3008;
        public const int SelectionMeshes = 3009;
        public const int StandardObject2D = 3010;
        public const int SelectedObject2D = 3011;

        public static class BuildMode
        {
            public const int UnselectedOriginal = 3100;
            public const int UnselectedCurrent = 3101;
            public const int UnselectedUnchanged = 3102;
            public const int SelectedOriginal = 3103;
            public const int SelectedCurrent = 3104;
            public const int SelectedUnchanged = 3105;
            public const int MovePlate = 3106;
            public const int UnselectedPartition = 3107;
            public const int SelectedPartitions = 3108;
            public const int Arrows = 3109;
        }
    }
}
