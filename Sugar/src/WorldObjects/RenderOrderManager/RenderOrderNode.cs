/*
 * Holds one object's isometric bounds and its sorting-graph state. Nodes built around an object
 * belong to a layer and cache bounds in UpdateIsoValues, recomputing only when the camera
 * orientation or the object's transform changes. Parameterless nodes are pooled copies: SortCopy
 * refills them each pass, and they carry the edges, flags and sort index. CompareTo decides which
 * of two nodes is in front, first by screen overlap and then by how their rotated world boxes are
 * separated.
 */
using System.Collections.Generic;
using UnityEngine;
using Sugar.AbstractObjects.DirectedGraphs;
using Sugar.WorldObjects.Items;


namespace Sugar.WorldObjects.RenderOrderManager
{
	public class RenderOrderNode
	{
		private static float sqrt6_2 = Mathf.Sqrt(6) / 2;
		private static float sqrt3_2 = Mathf.Sqrt(3) / 2;
		private static float sqrt6_6 = Mathf.Sqrt(6) / 6;
		private static float sqrt2_4 = Mathf.Sqrt(2) / 4;

		/// <summary>
		/// Kept equal to outEdges.Count by AddEdge and SortCopy, and by the manager when it removes
		/// an edge.
		/// </summary>
		public int numEdges;
		public bool hasInEdge;
		public bool sorted;
		public int sortedIndex;
		/// <summary>
		/// Number of consecutive sort indices the object occupies; the manager's counter advances
		/// by this much after the node.
		/// </summary>
		public int sortLayersNeeded;
		public IRenderedObject2D renderedObject2D;

		/// <summary>
		/// x and y are diagonal screen axes, each mixing height scaled by √6/2 with one ground
		/// axis. h and v are the horizontal and vertical screen positions tested against the
		/// culling bounds. The B values are the world box, with axes sign-flipped per orientation
		/// so that CompareTo can apply one set of rules.
		/// </summary>
		public float xMin;
		public float xMax;
		public float yMin;
		public float yMax;
		public float hMin;
		public float hMax;
		public float vMin;
		public float vMax;
		public float xBMin;
		public float xBMax;
		public float yBMin;
		public float yBMax;
		public float zBMin;
		public float zBMax;

		public List<RenderOrderNode> outEdges = new List<RenderOrderNode>();
		/// <summary>
		/// Incremented by the parameterless constructor and decremented by the finalizer when the
		/// garbage collector runs it.
		/// </summary>
		public static int ObjectCounter = 0;
		
		/// <summary>
		/// Cache key: the projection is recomputed when any of these values differs from the
		/// current one.
		/// </summary>
		private Vector3 initializedPosition;
		private Quaternion initializedOrientation;
		private bool initialized;
		private BoxCollider boxCollider;
		private Transform transform;
		private bool isRug;
		private int camOrientation;

		public RenderOrderNode()
		{
			ObjectCounter++;
		}

		~RenderOrderNode()
		{
			ObjectCounter--;
		}

		public RenderOrderNode(IRenderedObject2D renderedObject2D, bool isRug)
		{
			this.renderedObject2D = renderedObject2D;
			transform = renderedObject2D.UnityGameObject.transform;
			boxCollider = renderedObject2D.BoxCollider;		
			this.isRug = isRug;
		}

		public void AddEdge(RenderOrderNode node)
		{
			outEdges.Add(node);
			numEdges++;
		}

		/// <summary>
		/// Cached values are refreshed only when the cache key changed and the object is active. An
		/// inactive object keeps its old values and always returns false. Visibility uses strict
		/// comparisons, so a box that only touches the view edge counts as outside.
		/// </summary>
		public bool UpdateIsoValues(int cameraOrientation, Vector4 cullingBounds)
		{
			if (camOrientation != cameraOrientation ||
				initializedPosition != transform.position ||
				initializedOrientation != transform.rotation ||
				!initialized)
			{
				if (transform.gameObject.activeInHierarchy)
				{
					var bounds = boxCollider.bounds;
					var center = bounds.center;
					var extents = bounds.extents;
					// A rug gets zero vertical extent, which flattens its box to the plane through
					// its center.
					if (isRug) extents.y = 0;
					var min = center - extents;
					var max = center + extents;

					switch (cameraOrientation)
					{
						case 0:
							xMin = min.y * sqrt6_2 + min.z;
							xMax = max.y * sqrt6_2 + max.z;
							// Where an axis is negated, the minimum takes the box maximum: x from
							// 1 to 3 gives a contribution from -3 to -1.
							yMin = min.y * sqrt6_2 - max.x;
							yMax = max.y * sqrt6_2 - min.x;
							hMin = min.x / 2 + min.z / 2;
							hMax = max.x / 2 + max.z / 2;
							vMin = -max.x * sqrt2_4 + min.y * sqrt3_2 + min.z * sqrt2_4;
							vMax = -min.x * sqrt2_4 + max.y * sqrt3_2 + max.z * sqrt2_4;
							xBMin = -max.x;
							xBMax = -min.x;
							yBMin = min.y;
							yBMax = max.y;
							zBMin = min.z;
							zBMax = max.z;
							break;
						case 1:
							xMin = min.y * sqrt6_2 + min.x;
							xMax = max.y * sqrt6_2 + max.x;
							yMin = min.y * sqrt6_2 + min.z;
							yMax = max.y * sqrt6_2 + max.z;
							hMin = min.x / 2 - max.z / 2;
							hMax = max.x / 2 - min.z / 2;
							vMin = min.x * sqrt2_4 + min.y * sqrt3_2 + min.z * sqrt2_4;
							vMax = max.x * sqrt2_4 + max.y * sqrt3_2 + max.z * sqrt2_4;
							xBMin = min.x;
							xBMax = max.x;
							yBMin = min.y;
							yBMax = max.y;
							zBMin = min.z;
							zBMax = max.z;
							break;
						case 2:
							xMin = min.y * sqrt6_2 - max.z;
							xMax = max.y * sqrt6_2 - min.z;
							yMin = min.y * sqrt6_2 + min.x;
							yMax = max.y * sqrt6_2 + max.x;
							hMin = -max.x / 2 - max.z / 2;
							hMax = -min.x / 2 - min.z / 2;
							vMin = min.x * sqrt2_4 + min.y * sqrt3_2 - max.z * sqrt2_4;
							vMax = max.x * sqrt2_4 + max.y * sqrt3_2 - min.z * sqrt2_4;
							xBMin = min.x;
							xBMax = max.x;
							yBMin = min.y;
							yBMax = max.y;
							zBMin = -max.z;
							zBMax = -min.z;
							break;
						default:
							xMin = min.y * sqrt6_2 - max.x;
							xMax = max.y * sqrt6_2 - min.x;
							yMin = min.y * sqrt6_2 - max.z;
							yMax = max.y * sqrt6_2 - min.z;
							hMin = -max.x / 2 + min.z / 2;
							hMax = -min.x / 2 + max.z / 2;
							vMin = -max.x * sqrt2_4 + min.y * sqrt3_2 - max.z * sqrt2_4;
							vMax = -min.x * sqrt2_4 + max.y * sqrt3_2 - min.z * sqrt2_4;
							xBMin = -max.x;
							xBMax = -min.x;
							yBMin = min.y;
							yBMax = max.y;
							zBMin = -max.z;
							zBMax = -min.z;
							break;
					}

					camOrientation = cameraOrientation;
					initializedPosition = transform.position;
					initializedOrientation = transform.rotation;
					initialized = true;
				}
			}

			// The bounds' x and y are the horizontal minimum and maximum, and z and w the vertical
			// ones.
			if (hMin < cullingBounds.y &&
				hMax > cullingBounds.x &&
				vMin < cullingBounds.w &&
				vMax > cullingBounds.z &&
				transform.gameObject.activeInHierarchy)
			{
				// Refreshed on every visible call, since it is read from the object rather than
				// cached.
				sortLayersNeeded = renderedObject2D.SortLayersNeeded;		
				return true;
			}
			else
			{
				return false;
			}		
		}

		/// <summary>
		/// After this a layer node has no transform, so it needs ReInitialize before
		/// UpdateIsoValues runs on it again.
		/// </summary>
		public void PrepareForRemoval()
		{
			outEdges.Clear();
			renderedObject2D = null;
			transform = null;
			boxCollider = null;
		}

		public NodeComparisson CompareTo(RenderOrderNode otherNode)
		{
			bool yesHOverlap = hMin < otherNode.hMax && otherNode.hMin < hMax;
			// Overlap must be strict on x, y and h; v is not checked. Boxes that only touch on an
			// axis are Independent.
			bool yesOverlap = xMin < otherNode.xMax && otherNode.xMin < xMax && yMin < otherNode.yMax && otherNode.yMin < yMax && yesHOverlap;

			if (!yesOverlap) return NodeComparisson.Independent;

			// Against a non-rug, a rug is always behind; two rugs are Independent.
			if (isRug)
			{
				if (otherNode.isRug)
				{
					return NodeComparisson.Independent;
				}
				else
				{
					return NodeComparisson.Behind;
				}
			}
			if (otherNode.isRug)
			{
				if (isRug)
				{
					return NodeComparisson.Independent;
				}
				else
				{
					return NodeComparisson.Infront;
				}
			}

			// The first axis that separates the boxes decides, and touching counts as separated:
			// xBMax 1 against another's xBMin 1 gives Infront. On yB the lower box is behind.
			if (xBMax <= otherNode.xBMin) return NodeComparisson.Infront;
			if (otherNode.xBMax <= xBMin) return NodeComparisson.Behind;
			if (yBMax <= otherNode.yBMin) return NodeComparisson.Behind;
			if (otherNode.yBMax <= yBMin) return NodeComparisson.Infront;
			if (zBMax <= otherNode.zBMin) return NodeComparisson.Infront;
			if (otherNode.zBMax <= zBMin) return NodeComparisson.Behind;
			// For boxes that interpenetrate, the one with the smaller zBMin + xBMin is in front.
			return zBMin + xBMin < otherNode.zBMin + otherNode.xBMin ? NodeComparisson.Infront : NodeComparisson.Behind;
		}

		/// <summary>
		/// Clears edges and flags so a reused copy starts the pass with no graph state. It copies
		/// the sorting data and the object reference, but not the transform, collider or cache key.
		/// </summary>
		public void SortCopy(RenderOrderNode node)
		{
			outEdges.Clear();
			numEdges = 0;
			hasInEdge = false;
			sorted = false;
			sortedIndex = 0;
			sortLayersNeeded = node.sortLayersNeeded;
			isRug = node.isRug;
			
			renderedObject2D = node.renderedObject2D;
			xMin = node.xMin;
			xMax = node.xMax;
			yMin = node.yMin;
			yMax = node.yMax;
			hMin = node.hMin;
			hMax = node.hMax;
			vMin = node.vMin;
			vMax = node.vMax;
			xBMin = node.xBMin;
			xBMax = node.xBMax;
			yBMin = node.yBMin;
			yBMax = node.yBMax;
			zBMin = node.zBMin;
			zBMax = node.zBMax;
		}

		/// <summary>
		/// Copies the cache key, references and bounds, but not the edges, flags or
		/// sortLayersNeeded.
		/// </summary>
		public void GraphLayerCopy(RenderOrderNode node)
		{
			initializedPosition = node.initializedPosition;
			initializedOrientation = node.initializedOrientation;			
			initialized = node.initialized;
			camOrientation = node.camOrientation;
			boxCollider = node.boxCollider;
			transform = node.transform;
			isRug = node.isRug;

			renderedObject2D = node.renderedObject2D;
			xMin = node.xMin;
			xMax = node.xMax;
			yMin = node.yMin;
			yMax = node.yMax;
			hMin = node.hMin;
			hMax = node.hMax;
			vMin = node.vMin;
			vMax = node.vMax;
			xBMin = node.xBMin;
			xBMax = node.xBMax;
			yBMin = node.yBMin;
			yBMax = node.yBMax;
			zBMin = node.zBMin;
			zBMax = node.zBMax;
		}

		public void ReInitialize(IRenderedObject2D renderedObject2D, bool isRug)
		{
			this.renderedObject2D = renderedObject2D;
			transform = renderedObject2D.UnityGameObject.transform;
			boxCollider = renderedObject2D.BoxCollider;
			this.isRug = isRug;
			// Forces the next UpdateIsoValues call to recompute, even if the transform matches the
			// old cache key.
			initialized = false;
		}
	}
}
