using Sugar.Common;

namespace Sugar.Tutorial
{
    /// <summary>
    /// How a tutorial arrow is drawn: its turn in degrees, its offset from the target and its
    /// animation.
    /// </summary>
    public class ArrowInfo
    {
        public float Angle { get; set; }
        public SimpleVector3 Offset { get; set; } = new SimpleVector3();
        public AnimationTypeEnum AnimationType { get; set; }
    }
}
