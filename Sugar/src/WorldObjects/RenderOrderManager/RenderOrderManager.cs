/*
 * Computes a per-frame draw order for isometric 2D objects. Each RenderLayer's live nodes are
 * culled against the camera view and copied into the pooled visibleNodes array. Every pair of
 * copies is then compared to build edges from the node in front to the node behind. Edges that
 * close a cycle are cut, and a depth-first walk gives each copy a sort index that is pushed to its
 * rendered object. Layers are handled one after another in adjacent slices of the shared array,
 * with sort indices continuing from one layer to the next. CheckForCyclicNodes repeats the culling
 * and edge building without sorting, to report nodes caught in a cycle.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using Sugar.AbstractObjects.DirectedGraphs;
using Sugar.WorldObjects.Items;

namespace Sugar.WorldObjects.RenderOrderManager
{
								
	public class RenderOrderManager
	{
								
		/// <summary>
		/// Limits nesting depth, not total calls. The counter rises on entry to
		/// RecursivelySortNodes and falls on exit, so a chain of about 300 nodes, each behind the
		/// next, is enough to throw.
		/// </summary>
		private const int MaxRecursionDepth = 300;
								
		private Vector4 debugTiming;

									
		public Vector4 DebugTiming
		{
			get
			{
				return debugTiming;
			}
		}

									
		private void StartWatch(bool dontSkip = true) {}
				
									
		private double StopWatch(double t, bool dontSkip = true) { return 0; }
				
									
		private double StopStartWatch(double t, bool dontSkip = true) { return 0; }
				
									
		private void FinalizeTimingLoop() {}
				
								

		/// <summary>
		/// One RenderLayer per GraphLayer. The layers own the persistent nodes, while visibleNodes
		/// only holds copies that are refilled on each pass.
		/// </summary>
		private Dictionary<GraphLayer, RenderLayer> renderLayers;
		/// <summary>
		/// Pool shared by all layers. Only the first numVisibleNodes entries are live, and during a
		/// layer's pass its copies sit between visibleNodesOffset and numVisibleNodes.
		/// </summary>
		private RenderOrderNode[] visibleNodes;
		private RenderOrderNode currentNode;
		private RenderOrderNode testNode;
		private RenderOrderNode cyclicNode;

		/// <summary>
		/// Nodes in the current slice with no in-edge, meaning nothing was found in front of them.
		/// Both the sort walk and the cycle walks start from these.
		/// </summary>
		private List<RenderOrderNode> topLeaves = new List<RenderOrderNode>();
		/// <summary>
		/// BreakCyclicNodes uses this set for nodes whose subgraph is fully explored.
		/// RecursivelyCheckForCycles uses it for the nodes on the current path.
		/// </summary>
		private HashSet<RenderOrderNode> visitedNodes = new HashSet<RenderOrderNode>();
		/// <summary>
		/// Nodes on the current path of RecursivelyBreakCycles. An edge into this set closes a
		/// cycle.
		/// </summary>
		private HashSet<RenderOrderNode> recursionNodes = new HashSet<RenderOrderNode>();

		/// <summary>
		/// Next free sort index. It advances by each node's sortLayersNeeded and carries over from
		/// one layer to the next.
		/// </summary>
		private int currentSortingIndex;
		private int recursionRunawayInhibit;
		private int numVisibleNodes;
		private int visibleNodesOffset;

									
		public Dictionary<GraphLayer, RenderLayer> RenderLayers
		{
			get
			{
				return renderLayers;
			}
		}

									
		/// <summary>
		/// Builds a new list on each call. Its entries are the pooled copies themselves, which the
		/// next pass overwrites.
		/// </summary>
		public List<RenderOrderNode> VisibleNodes
		{
			get { return visibleNodes.Take(numVisibleNodes).ToList(); }
		}

		/// <summary>
		/// The overlay capacity divides as integers before CeilToInt, so a capacity of 1000 gives
		/// 50 and a capacity of 30 gives 1.
		/// </summary>
		public RenderOrderManager(int startingCapacity = 1000)
		{
			renderLayers = new Dictionary<GraphLayer, RenderLayer>();
			renderLayers.Add(GraphLayer.Standard, new RenderLayer(startingCapacity));
			renderLayers.Add(GraphLayer.Overlay, new RenderLayer(Mathf.CeilToInt(startingCapacity / 20)));
		}

		/// <summary>
		/// graphLayer must be one of the keys added in the constructor, otherwise the dictionary
		/// indexer throws KeyNotFoundException.
		/// </summary>
		public void AddObject2DNode(IRenderedObject2D renderedObj, GraphLayer graphLayer, bool isRug)
		{
			renderLayers[graphLayer].AddNode(renderedObj, isRug);
		}

		/// <summary>
		/// Asks every layer to remove the object, so callers need not know which layer holds it.
		/// </summary>
		public void RemoveObject2DNode(IRenderedObject2D renderedObj)
		{
			foreach (var renderLayer in renderLayers.Values)
			{
				RemoveObject2DNode(renderedObj, renderLayer);
			}
		}

		public void RemoveObject2DNode(IRenderedObject2D renderedObj, GraphLayer graphLayer)
		{
			RemoveObject2DNode(renderedObj, renderLayers[graphLayer]);
		}

		private void RemoveObject2DNode(IRenderedObject2D renderedObj, RenderLayer renderLayer)
		{
			renderLayer.RemoveNode(renderedObj);
		}

		/// <summary>
		/// Empties the layers and releases the references held by the live pooled copies. The pool
		/// array itself is kept for reuse.
		/// </summary>
		public void RemoveAllNodes()
		{
			foreach (var renderLayer in renderLayers.Values)
			{
				renderLayer.RemoveAllNodes();			
			}

			for (int i = 0; i < numVisibleNodes; i++)
			{
				visibleNodes[i].PrepareForRemoval();
			}
			topLeaves.Clear();
			visitedNodes.Clear();
			numVisibleNodes = 0;
			visibleNodesOffset = 0;
		}

		/// <summary>
		/// Each layer's indices start where the previous layer's ended, after every index that
		/// layer's nodes took. With 40 standard nodes of one sort layer each, overlay indices start at 40.
		/// </summary>
		public void UpdateSortingOrder()
		{
			visibleNodesOffset = 0;
			numVisibleNodes = 0;

			var currentSortOrder = 0;
			// The camera orientation and view bounds are read once and shared by every layer in
			// this pass.
			var camWC = Application.SystemServices.SceneResources.WorldCamera;
			var camOrientation = camWC.Orientation;
			var worldToIso = GetWorldToIsoMatrix(camOrientation);
			var cullingBounds = GetCullingBounds(camWC.Camera, camOrientation);

			// The pool must be large enough before UpdateNodes writes copies into it.
			InitVisibleNodes();

			foreach (var renderLayer in renderLayers.Values)
			{
				// Appends this layer's visible copies after the previous layer's, so
				// numVisibleNodes is a running total. Comparison and sorting only see this layer's
				// slice, so nodes of different layers never get edges between them.
				numVisibleNodes = UpdateNodes(renderLayer, numVisibleNodes, camOrientation, worldToIso, cullingBounds);
				CompareNodes(numVisibleNodes, visibleNodesOffset);
				TopoSort(visibleNodes, numVisibleNodes, visibleNodesOffset, currentSortOrder);

				// The index reaches the real object through the copy's renderedObject2D reference.
				for (int i = visibleNodesOffset; i < numVisibleNodes; i++)
				{
					visibleNodes[i].renderedObject2D.SetSortOrder(visibleNodes[i].sortedIndex);
				}
				
				visibleNodesOffset = numVisibleNodes;
				currentSortOrder = currentSortingIndex;
			}
		}

		private void InitVisibleNodes()
		{
			// The size comes from the layers' node array lengths, not their active counts, and the
			// array is allocated at twice that. For example, arrays of 1000 and 50 give 2100
			// slots, so the pool is rebuilt only after the layers' arrays outgrow it.
			int maxVisibleNodes = renderLayers[GraphLayer.Standard].nodes.Length + renderLayers[GraphLayer.Overlay].nodes.Length;
			if (visibleNodes == null || visibleNodes.Length < maxVisibleNodes)
			{
				if (visibleNodes != null)
				{
					// Old copies drop their references before the array is replaced.
					for (int i = 0; i < visibleNodes.Length; i++)
					{
						visibleNodes[i].PrepareForRemoval();
						visibleNodes[i] = null;
					}
				}
				visibleNodes = new RenderOrderNode[maxVisibleNodes * 2];
				for (int i = 0; i < visibleNodes.Length; i++)
				{
					visibleNodes[i] = new RenderOrderNode();
				}
			}
		}

		private int UpdateNodes(RenderLayer renderLayer, int numVisible, int camOrientation, Matrix4x4 worldToIso, Vector4 cullingBounds)
		{
			// Only the first activeNodes entries of a layer are live. UpdateIsoValues refreshes
			// each node's cached bounds and returns true when the node is in view, and the count
			// returned keeps adding to the incoming total.
			for (int i = 0; i < renderLayer.activeNodes; ++i)
			{
				var node = renderLayer.nodes[i];
				if (node.UpdateIsoValues(camOrientation, cullingBounds))
				{
					visibleNodes[numVisible].SortCopy(node);
					numVisible++;
				}
			}
			return numVisible;
		}

		private void CompareNodes(int numVisible, int offset)
		{
			// Each unordered pair is compared once, so n copies cost n(n-1)/2 CompareTo calls; 40
			// copies give 780.
			for (int i = offset; i < numVisible - 1; ++i)
			{
				currentNode = visibleNodes[i];
				for (int j = i + 1; j < numVisible; ++j)
				{
					testNode = visibleNodes[j];
					var comparison = currentNode.CompareTo(testNode);
					// Behind means currentNode lies behind testNode, so the edge runs from
					// testNode to currentNode and currentNode is marked as having an in-edge.
					if (comparison == NodeComparisson.Behind)
					{
						testNode.AddEdge(currentNode);
						currentNode.hasInEdge = true;
					}
					else if (comparison == NodeComparisson.Infront)
					{
						currentNode.AddEdge(testNode);
						testNode.hasInEdge = true;
					}
				}
			}
		}

		/// <summary>
		/// Top leaves are taken from the in-edge flags before any cycles are cut. Any cycle still
		/// reachable after cutting would recurse until the depth limit throws.
		/// </summary>
		private void TopoSort(RenderOrderNode[] nodes, int numVisible, int offset, int startingIndex = 0)
		{
			GenerateTopLeaves(nodes, numVisible, offset);
			BreakCyclicNodes(topLeaves);
			currentSortingIndex = startingIndex;
			recursionRunawayInhibit = 0;
			for (int i = 0; i < topLeaves.Count; i++)
			{
				RecursivelySortNodes(topLeaves[i]);
			}
		}

		private void GenerateTopLeaves(RenderOrderNode[] nodes, int numVisible, int offset)
		{
			topLeaves.Clear();
			for (int i = offset; i < numVisible; i++)
			{
				currentNode = nodes[i];
				if (!currentNode.hasInEdge)
				{
					topLeaves.Add(currentNode);
				}
			}
		}

		/// <summary>
		/// Post-order walk: every node behind this one (its out-edges) is numbered first, so it
		/// gets a lower index than the nodes in front of it. For A in front of B in front of C,
		/// each needing one layer and starting at 0, C gets 0, B gets 1 and A gets 2. A node
		/// needing 3 layers takes n to n+2, and the next node starts at n+3.
		/// </summary>
		private void RecursivelySortNodes(RenderOrderNode node)
		{
			recursionRunawayInhibit++;
			if (recursionRunawayInhibit < MaxRecursionDepth)
			{
				for (int i = 0; i < node.numEdges; i++)
				{
					if (!node.outEdges[i].sorted)
					{
						RecursivelySortNodes(node.outEdges[i]);
					}
				}
			}
			else
			{
				Application.LogError("Error", "RecursivelySortNodes", "Warning! Maximum number of recursive calls reached while performing isometric sort!");
				// On this path the counter is not decremented; TopoSort resets it before its next
				// run.
				throw new System.InvalidOperationException("Maximum number of iso-sort calls exceeded.");
			}
			
			node.sortedIndex = currentSortingIndex;
			node.sorted = true;
			currentSortingIndex += node.sortLayersNeeded;
			recursionRunawayInhibit--;
		}

		/// <summary>
		/// Returns true if any layer has a cycle and adds at most one offending node per layer to
		/// the list. It rebuilds the copies and their edges as UpdateSortingOrder does, but it
		/// neither cuts cycles nor sets sort orders on objects.
		/// </summary>
		public bool CheckForCyclicNodes(List<RenderOrderNode> offendingNodes)
		{
			var valid = false;
			numVisibleNodes = 0;
			visibleNodesOffset = 0;
			InitVisibleNodes();
			foreach (var renderLayer in renderLayers.Values)
			{
				valid |= CheckForCyclicNodes(offendingNodes, renderLayer);
				visibleNodesOffset = numVisibleNodes;
			}
			return valid;
		}

		private bool CheckForCyclicNodes(List<RenderOrderNode> offendingNodes, RenderLayer graphLayer)
		{
			cyclicNode = null;
			visitedNodes.Clear();

			var camWC = Application.SystemServices.SceneResources.WorldCamera;
			var camOrientation = camWC.Orientation;
			var worldToIso = GetWorldToIsoMatrix(camOrientation);
			var cullingBounds = GetCullingBounds(camWC.Camera, camOrientation);

			numVisibleNodes = UpdateNodes(graphLayer, numVisibleNodes, camOrientation, worldToIso, cullingBounds);
			CompareNodes(numVisibleNodes, visibleNodesOffset);
			GenerateTopLeaves(visibleNodes, numVisibleNodes, visibleNodesOffset);
			// The walk stops at the first cycle found, so later top leaves in this layer are not
			// checked.
			for (int i = 0; i < topLeaves.Count; i++)
			{
				if (RecursivelyCheckForCycles(topLeaves[i]))
				{
					break;
				}
			}
			if (cyclicNode != null)
			{
				offendingNodes.Add(cyclicNode);
				return true;
			}
			return false;
		}

		/// <summary>
		/// A node joins visitedNodes on entry and leaves it on a normal return, so finding a node
		/// already in the set means an edge leads back into the current path. Fully explored nodes
		/// are marked sorted, so later walks skip subgraphs they share.
		/// </summary>
		private bool RecursivelyCheckForCycles(RenderOrderNode node)
		{
			if (visitedNodes.Contains(node))
			{
				cyclicNode = node;
				visitedNodes.Remove(node);
				return true;
			}
			visitedNodes.Add(node);

			for (int i = 0; i < node.numEdges; i++)
			{
				if (!node.outEdges[i].sorted)
				{
					if (RecursivelyCheckForCycles(node.outEdges[i]))
					{
						break;
					}
				}
			}

			// Once a cycle is found, the walk unwinds without marking the remaining path nodes as
			// sorted.
			if (cyclicNode != null)
			{
				return true;
			}

			node.sortedIndex = currentSortingIndex;
			node.sorted = true;
			visitedNodes.Remove(node);
			return false;
		}

		/// <summary>
		/// visitedNodes persists across top leaves, so an explored subgraph is walked only once.
		/// recursionNodes is cleared for each leaf. Nodes that no top leaf can reach are not
		/// walked.
		/// </summary>
		private void BreakCyclicNodes(List<RenderOrderNode> topLeaves)
		{
			visitedNodes.Clear();
			for (int i = 0; i < topLeaves.Count; i++)
			{
				recursionNodes.Clear();
				RecursivelyBreakCycles(topLeaves[i]);
			}
		}

		private void RecursivelyBreakCycles(RenderOrderNode node)
		{
			recursionNodes.Add(node);
			// Edges are walked backwards so RemoveAt(i) only shifts entries already handled. With
			// top leaf T and edges T→A, A→B and B→A, walking T, then A, then B finds A on the path
			// and drops B's edge to A.
			for (int i = node.numEdges - 1; i >= 0; i--)
			{
				if (!visitedNodes.Contains(node.outEdges[i]))
				{
					if (recursionNodes.Contains(node.outEdges[i]))
					{
						node.outEdges.RemoveAt(i);
						node.numEdges--;
					}
					else
					{
						RecursivelyBreakCycles(node.outEdges[i]);
					}
				}
			}
			recursionNodes.Remove(node);
			visitedNodes.Add(node);
		}

		/// <summary>
		/// Projects the bottom-left and top-right screen corners into world space, then onto the
		/// axes that RenderOrderNode uses for its h and v values under each orientation. Here xMin
		/// and xMax match the nodes' h values and hMin and hMax match their v values. They are
		/// packed into x, y, z and w in the order UpdateIsoValues reads them. Orientations other
		/// than 0, 1 and 2 take the default case.
		/// </summary>
		public Vector4 GetCullingBounds(Camera camera, int cameraOrientation)
		{
			Vector3 minT = camera.ScreenToWorldPoint(Vector3.zero);
			Vector3 maxT = camera.ScreenToWorldPoint(new Vector3(camera.pixelWidth, camera.pixelHeight, 0));
			float sqrt3_2 = Mathf.Sqrt(3) / 2;
			float sqrt2_4 = Mathf.Sqrt(2) / 4;
			float xMin, xMax, hMin, hMax;

			switch (cameraOrientation)
			{
				case 0:
					xMin = minT.x / 2 + minT.z / 2;
					xMax = maxT.x / 2 + maxT.z / 2;
					hMin = -minT.x * sqrt2_4 + minT.y * sqrt3_2 + minT.z * sqrt2_4;
					hMax = -maxT.x * sqrt2_4 + maxT.y * sqrt3_2 + maxT.z * sqrt2_4;
					break;
				case 1:
					xMin = minT.x / 2 - minT.z / 2;
					xMax = maxT.x / 2 - maxT.z / 2;
					hMin = minT.x * sqrt2_4 + minT.y * sqrt3_2 + minT.z * sqrt2_4;
					hMax = maxT.x * sqrt2_4 + maxT.y * sqrt3_2 + maxT.z * sqrt2_4;
					break;
				case 2:
					xMin = -minT.x / 2 - minT.z / 2;
					xMax = -maxT.x / 2 - maxT.z / 2;
					hMin = minT.x * sqrt2_4 + minT.y * sqrt3_2 - minT.z * sqrt2_4;
					hMax = maxT.x * sqrt2_4 + maxT.y * sqrt3_2 - maxT.z * sqrt2_4;
					break;
				default:
					xMin = -minT.x / 2 + minT.z / 2;
					xMax = -maxT.x / 2 + maxT.z / 2;
					hMin = -minT.x * sqrt2_4 + minT.y * sqrt3_2 - minT.z * sqrt2_4;
					hMax = -maxT.x * sqrt2_4 + maxT.y * sqrt3_2 - maxT.z * sqrt2_4;
					break;
			}

			return new Vector4(xMin, xMax, hMin, hMax);
		}

		/// <summary>
		/// Uses the world camera's current orientation.
		/// </summary>
		public Matrix4x4 GetWorldToIsoMatrix()
		{
			var orientation = Application.SystemServices.SceneResources.WorldCamera.Orientation;
			return GetWorldToIsoMatrix(orientation);
		}

		/// <summary>
		/// Here t is the orientation times π/2, so orientation 1 gives sin ≈ 1 and cos ≈ 0. Column
		/// 0 is then about (1, 0, 0.5) and column 2 about (0, 1, -0.5). Column 1 has √6/2 ≈ 1.225
		/// in rows 0 and 1. Entries left unset stay zero, so apart from [3,3] = 1 the matrix holds
		/// no translation.
		/// </summary>
		public Matrix4x4 GetWorldToIsoMatrix(int camOrientation)
		{
			float t = camOrientation * Mathf.PI / 2;
			float sqrt6_2 = Mathf.Sqrt(6) / 2;

			return new Matrix4x4()
			{
				[0, 0] = Mathf.Sin(t),
				[1, 0] = -1 * Mathf.Cos(t),
				[2, 0] = (Mathf.Cos(t) + Mathf.Sin(t)) / 2,

				[0, 1] = sqrt6_2,
				[1, 1] = sqrt6_2,

				[0, 2] = Mathf.Cos(t),
				[1, 2] = Mathf.Sin(t),
				[2, 2] = (Mathf.Cos(t) - Mathf.Sin(t)) / 2,
				
				[3, 3] = 1
			};
		}

		public override string ToString()
		{
			string result = "";
			foreach (var renderLayer in renderLayers.Values)
			{
				// Each layer's text is followed by a space, including the last one.
				result += renderLayer.ToString() + " ";
			}
			return result;
		}
	}
}
