using System;
using System.Collections.Generic;
using System.Linq;
using Sugar.Common;
using Sugar.WorldObjects.Items.Specialty.Npc;
using Sugar.WorldObjects.Spaces;
using Sugar.WorldObjects.Worlds;
using UnityEngine;
using Application = Sugar.Application;

namespace Sugar.WorldObjects.Navigation
{
    /// <summary>
    /// A grid of half-metre cells over the world's floor. A cell is blocked where an item, tree, coffer, plot,
    /// terrain, camp content, wall or the King's forest stands at walking height; rugs are walked on and doors
    /// open their wall. Paths are found with A* and turned into walk waypoints at each turn, and a teleport
    /// across each door. Graph updates and searches are queued and run on the nav graph object's frame.
    /// </summary>
    public class NavManager : INavManager
    {
        public const float CellSize = 0.5f;
        private const float BodyHeight = 1f;
        private const byte Solid = 1, Wall = 2, Door = 4;
        private static readonly int[] StepX = { 1, -1, 0, 0, 1, 1, -1, -1 };
        private static readonly int[] StepZ = { 0, 0, 1, -1, 1, -1, 1, -1 };

        private class Request
        {
            public INavController Nav;
            public Vector3 Point;
            public SpaceController Space;
            public Action<FindPathCompleteArgs> Done;
        }

        private readonly List<Request> requests = new List<Request>();
        private readonly List<Bounds> dirty = new List<Bounds>();
        private bool fullUpdate = true;
        private GameObject navGraphObject;
        private byte[] cells;
        private int width, depth;
        private Vector3 origin, worldSize;

        public GameObject NavGraphObject
        {
            get
            {
                if (navGraphObject == null)
                {
                    navGraphObject = new GameObject("NavGraph");
                    navGraphObject.AddComponent<NavGraphScript>().Manager = this;
                }
                return navGraphObject;
            }
        }

        public INavController AddNavController(GameObject host)
        {
            NavGraphObject.SetActive(true);
            return host.AddComponent<NavController>();
        }

        public void QueueUpdate()
        {
            fullUpdate = true;
        }

        public void QueueUpdate(GameObject gameObject)
        {
            var box = gameObject != null ? gameObject.GetComponent<BoxCollider>() : null;
            if (box != null)
            {
                QueueUpdate(box.bounds);
            }
            else
            {
                QueueUpdate();
            }
        }

        public void QueueUpdate(Bounds bounds)
        {
            dirty.Add(bounds);
        }

        public void QueueUpdate(SpaceController space)
        {
            QueueUpdate(space.RenderedObject != null ? space.RenderedObject.UnityGameObject : null);
        }

        public void FindPath(SpaceController spaceController, INavController navController, Action<FindPathCompleteArgs> done)
        {
            Queue(new Request { Nav = navController, Space = spaceController, Done = done });
        }

        public void FindPath(Vector3 destinationPoint, INavController navController, Action<FindPathCompleteArgs> done)
        {
            Queue(new Request { Nav = navController, Point = destinationPoint, Done = done });
        }

        /// <summary>
        /// Drops the NPC's pending searches and sends its behaviour back to idle.
        /// </summary>
        public void StopPath(NpcController npc)
        {
            var gameObject = npc.RenderedObject.UnityGameObject;
            requests.RemoveAll(x => x.Nav != null && x.Nav.UnityGameObject == gameObject);
            var behavior = npc.RenderedItem.Behavior;
            if (behavior != null && behavior.CurrentCommand != null)
            {
                behavior.StopWalking();
            }
            else
            {
                var nav = gameObject.GetComponent<NavController>();
                if (nav != null)
                {
                    nav.StopPath();
                }
            }
        }

        /// <summary>
        /// Applies the queued graph updates, then answers the searches asked for so far; searches asked for by the
        /// answers wait for the next frame.
        /// </summary>
        public void Tick()
        {
            ApplyUpdates();
            var pending = new List<Request>(requests);
            requests.Clear();
            foreach (var request in pending)
            {
                var args = new FindPathCompleteArgs(Search(request));
                if (request.Done != null)
                {
                    request.Done(args);
                }
            }
        }

        private void Queue(Request request)
        {
            NavGraphObject.SetActive(true);
            requests.Add(request);
        }

        private static WorldController World
        {
            get
            {
                var systemManager = Application.SystemServices.SystemManager;
                return systemManager != null && systemManager.WorldsManager != null ? systemManager.WorldsManager.WorldController : null;
            }
        }

        private void ApplyUpdates()
        {
            var world = World;
            if (world == null)
            {
                width = depth = 0;
                return;
            }
            var size = world.Bounds / Constants.TilesPerMeter;
            size = new Vector3(Mathf.Abs(size.x), 0, Mathf.Abs(size.z));
            var position = world.RenderedObject != null ? world.RenderedObject.UnityGameObject.transform.position : Vector3.zero;
            if (fullUpdate || cells == null || size != worldSize || position != origin)
            {
                worldSize = size;
                origin = position;
                width = Mathf.CeilToInt(size.x / CellSize);
                depth = Mathf.CeilToInt(size.z / CellSize);
                cells = new byte[width * depth];
                Recompute(0, 0, width - 1, depth - 1);
            }
            else
            {
                foreach (var bounds in dirty)
                {
                    Recompute(Column(bounds.min.x - CellSize), Row(bounds.min.z - CellSize),
                        Column(bounds.max.x + CellSize), Row(bounds.max.z + CellSize));
                }
            }
            dirty.Clear();
            fullUpdate = false;
        }

        private void Recompute(int i0, int j0, int i1, int j1)
        {
            i0 = Mathf.Max(i0, 0);
            j0 = Mathf.Max(j0, 0);
            i1 = Mathf.Min(i1, width - 1);
            j1 = Mathf.Min(j1, depth - 1);
            if (i0 > i1 || j0 > j1)
            {
                return;
            }
            for (int j = j0; j <= j1; j++)
            {
                for (int i = i0; i <= i1; i++)
                {
                    cells[j * width + i] = 0;
                }
            }

            var systemManager = Application.SystemServices.SystemManager;
            var world = World;
            var solids = new List<IRenderedObject>();
            var doors = new List<IRenderedObject>();
            foreach (var item in systemManager.ItemsManager.Controllers)
            {
                if (item.ToolData.Door)
                {
                    doors.Add(item.RenderedObject);
                }
                else if (!item.ToolData.Rug)
                {
                    solids.Add(item.RenderedObject);
                }
            }
            solids.AddRange(systemManager.TreeManager.Controllers.Select(x => x.RenderedObject));
            solids.AddRange(systemManager.CofferManager.Controllers.Select(x => x.RenderedObject));
            solids.AddRange(systemManager.TerrainManager.Controllers.Select(x => x.RenderedObject));
            solids.AddRange(systemManager.SpecialtyItemManager.Controllers.Select(x => x.RenderedObject));
            solids.AddRange(systemManager.PlotsManager.Controllers.Select(x => x.RenderedObject));
            solids.AddRange(systemManager.CampManager.Controllers.SelectMany(x => x.Items).Select(x => x.RenderedObject));
            solids.Add(world.KingsForestCollider);

            Mark(solids, Solid, i0, j0, i1, j1);
            Mark(systemManager.WallsManager.Controllers.Select(x => x.RenderedObject), Wall, i0, j0, i1, j1);
            Mark(doors, Door, i0, j0, i1, j1);
        }

        private void Mark(IEnumerable<IRenderedObject> objects, byte flag, int i0, int j0, int i1, int j1)
        {
            foreach (var renderedObject in objects)
            {
                if (renderedObject == null || renderedObject.Equals(null))
                {
                    continue;
                }
                var box = renderedObject.BoxCollider;
                if (box == null || !box.enabled || !box.gameObject.activeInHierarchy)
                {
                    continue;
                }
                var bounds = box.bounds;
                // Only what stands between the floor and walking height is in the way (not the ceiling).
                if (bounds.max.y < 0 || bounds.min.y > BodyHeight)
                {
                    continue;
                }
                int a0 = Mathf.Max(i0, Column(bounds.min.x)), a1 = Mathf.Min(i1, Column(bounds.max.x));
                int b0 = Mathf.Max(j0, Row(bounds.min.z)), b1 = Mathf.Min(j1, Row(bounds.max.z));
                for (int j = b0; j <= b1; j++)
                {
                    for (int i = a0; i <= a1; i++)
                    {
                        if (bounds.Intersects(CellBounds(i, j)))
                        {
                            cells[j * width + i] |= flag;
                        }
                    }
                }
            }
        }

        private int Column(float x)
        {
            return Mathf.FloorToInt((x - origin.x) / CellSize);
        }

        private int Row(float z)
        {
            return Mathf.FloorToInt((z - origin.z) / CellSize);
        }

        private int CellAt(Vector3 point)
        {
            int i = Column(point.x), j = Row(point.z);
            return i < 0 || j < 0 || i >= width || j >= depth ? -1 : j * width + i;
        }

        private Vector3 CellCenter(int cell)
        {
            return new Vector3(origin.x + (cell % width + 0.5f) * CellSize, 0, origin.z + (cell / width + 0.5f) * CellSize);
        }

        private Bounds CellBounds(int i, int j)
        {
            var center = new Vector3(origin.x + (i + 0.5f) * CellSize, BodyHeight / 2f, origin.z + (j + 0.5f) * CellSize);
            return new Bounds(center, new Vector3(CellSize * 0.98f, BodyHeight, CellSize * 0.98f));
        }

        private bool Walkable(int cell)
        {
            var flags = cells[cell];
            return (flags & Solid) == 0 && ((flags & Wall) == 0 || (flags & Door) != 0);
        }

        private bool IsDoor(int cell)
        {
            return (cells[cell] & Door) != 0;
        }

        private List<Waypoint> Search(Request request)
        {
            if (width == 0 || request.Nav == null || request.Nav.UnityGameObject == null)
            {
                return null;
            }
            var nav = request.Nav as NavController;
            int start = CellAt(nav != null ? nav.Position : request.Nav.UnityGameObject.transform.position);
            int goal;
            Vector3 goalPoint;
            if (request.Space != null)
            {
                goal = RoomCell(request.Space);
                goalPoint = goal >= 0 ? CellCenter(goal) : Vector3.zero;
            }
            else
            {
                goal = CellAt(request.Point);
                goalPoint = new Vector3(request.Point.x, 0, request.Point.z);
            }
            if (start < 0 || goal < 0 || !Walkable(goal))
            {
                return null;
            }
            var cellPath = AStar(start, goal);
            return cellPath == null ? null : ToWaypoints(cellPath, goalPoint);
        }

        /// <summary>
        /// A free cell inside the room, picked at random.
        /// </summary>
        private int RoomCell(SpaceController space)
        {
            var box = space.RenderedObject != null ? space.RenderedObject.BoxCollider : null;
            if (box == null)
            {
                return -1;
            }
            var bounds = box.bounds;
            int best = -1;
            int free = 0;
            for (int j = Mathf.Max(0, Row(bounds.min.z)); j <= Mathf.Min(depth - 1, Row(bounds.max.z)); j++)
            {
                for (int i = Mathf.Max(0, Column(bounds.min.x)); i <= Mathf.Min(width - 1, Column(bounds.max.x)); i++)
                {
                    int cell = j * width + i;
                    var center = CellCenter(cell);
                    if (!Walkable(cell) || IsDoor(cell) || center.x < bounds.min.x || center.x > bounds.max.x ||
                        center.z < bounds.min.z || center.z > bounds.max.z)
                    {
                        continue;
                    }
                    // Each free cell seen replaces the pick with chance one in the count so far.
                    if (UnityEngine.Random.Range(0, ++free) == 0)
                    {
                        best = cell;
                    }
                }
            }
            return best;
        }

        private List<int> AStar(int start, int goal)
        {
            int count = width * depth;
            var cost = new float[count];
            var from = new int[count];
            var closed = new bool[count];
            for (int k = 0; k < count; k++)
            {
                cost[k] = float.MaxValue;
            }
            var open = new PriorityQueue<int, float>();
            int gi = goal % width, gj = goal / width;
            cost[start] = 0;
            from[start] = -1;
            open.Enqueue(start, 0);
            while (open.Count > 0)
            {
                int cell = open.Dequeue();
                if (closed[cell])
                {
                    continue;
                }
                closed[cell] = true;
                if (cell == goal)
                {
                    break;
                }
                int ci = cell % width, cj = cell / width;
                for (int d = 0; d < 8; d++)
                {
                    int ni = ci + StepX[d], nj = cj + StepZ[d];
                    if (ni < 0 || nj < 0 || ni >= width || nj >= depth)
                    {
                        continue;
                    }
                    int next = nj * width + ni;
                    // Diagonal steps may not cut a blocked corner.
                    if (closed[next] || !Walkable(next) ||
                        d >= 4 && (!Walkable(cj * width + ni) || !Walkable(nj * width + ci)))
                    {
                        continue;
                    }
                    float nextCost = cost[cell] + (d >= 4 ? 1.4142f : 1f);
                    if (nextCost < cost[next])
                    {
                        cost[next] = nextCost;
                        from[next] = cell;
                        int dx = Mathf.Abs(ni - gi), dz = Mathf.Abs(nj - gj);
                        open.Enqueue(next, nextCost + Mathf.Max(dx, dz) + 0.4142f * Mathf.Min(dx, dz));
                    }
                }
            }
            if (!closed[goal])
            {
                return null;
            }
            var path = new List<int>();
            for (int cell = goal; cell != -1; cell = from[cell])
            {
                path.Add(cell);
            }
            path.Reverse();
            return path;
        }

        /// <summary>
        /// A walk waypoint at each turn, a walk up to each door and a teleport to the first cell past it, and
        /// the destination itself last.
        /// </summary>
        private List<Waypoint> ToWaypoints(List<int> path, Vector3 goalPoint)
        {
            var waypoints = new List<Waypoint>();
            for (int k = 1; k < path.Count - 1; k++)
            {
                if (IsDoor(path[k]) && !IsDoor(path[k - 1]))
                {
                    int end = k;
                    while (end < path.Count && IsDoor(path[end]))
                    {
                        end++;
                    }
                    if (end < path.Count)
                    {
                        AddWalk(waypoints, CellCenter(path[k - 1]));
                        waypoints.Add(new Waypoint(CellCenter(path[end]), WaypointType.Teleport));
                        k = end;
                        continue;
                    }
                }
                if (!IsDoor(path[k + 1]) && path[k] - path[k - 1] != path[k + 1] - path[k])
                {
                    AddWalk(waypoints, CellCenter(path[k]));
                }
            }
            AddWalk(waypoints, goalPoint);
            return waypoints;
        }

        private static void AddWalk(List<Waypoint> waypoints, Vector3 target)
        {
            var last = waypoints.LastOrDefault();
            if (last == null || last.Target != target)
            {
                waypoints.Add(new Waypoint(target, WaypointType.Move));
            }
        }
    }
}
