using System.Collections.Generic;

namespace Sugar.WorldObjects.Navigation
{
    /// <summary>
    /// The result of a path search; Path is empty when no path was found.
    /// </summary>
    public class FindPathCompleteArgs
    {
        public FindPathCompleteArgs(List<Waypoint> path)
        {
            Path = path ?? new List<Waypoint>();
        }

        public bool Success
        {
            get { return Path.Count > 0; }
        }

        public List<Waypoint> Path { get; private set; }
    }
}
