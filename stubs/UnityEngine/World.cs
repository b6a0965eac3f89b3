// Stand-in for the Unity engine's CubemapFace (the faces a world object's grid lies on) and Profiler (the
// allocated-memory reading): plain, only what the game calls.
namespace UnityEngine
{
    public enum CubemapFace { Unknown = -1, PositiveX = 0, NegativeX = 1, PositiveY = 2, NegativeY = 3, PositiveZ = 4, NegativeZ = 5 }

    public static class Profiler
    {
        public static long GetTotalAllocatedMemory() { return System.GC.GetTotalMemory(false); }
    }
}
