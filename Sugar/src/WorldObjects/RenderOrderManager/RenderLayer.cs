using System;
using Sugar.WorldObjects.Items;

namespace Sugar.WorldObjects.RenderOrderManager
{
	/// <summary>
	/// The nodes of one graph layer in a pooled array: the first activeNodes entries are live, the rest
	/// are spare nodes kept for reuse. The array doubles when full.
	/// </summary>
	public class RenderLayer
	{
		public RenderOrderNode[] nodes;
		public int activeNodes;

		public RenderLayer(int capacity)
		{
			nodes = new RenderOrderNode[Math.Max(1, capacity)];
			for (int i = 0; i < nodes.Length; i++)
			{
				nodes[i] = new RenderOrderNode();
			}
		}

		public void AddNode(IRenderedObject2D renderedObject2D, bool isRug)
		{
			if (activeNodes == nodes.Length)
			{
				int oldLength = nodes.Length;
				Array.Resize(ref nodes, oldLength * 2);
				for (int i = oldLength; i < nodes.Length; i++)
				{
					nodes[i] = new RenderOrderNode();
				}
			}
			nodes[activeNodes++].ReInitialize(renderedObject2D, isRug);
		}

		/// <summary>
		/// The last live node is copied into the freed slot, so the live nodes stay packed.
		/// </summary>
		public void RemoveNode(IRenderedObject2D renderedObject2D)
		{
			for (int i = 0; i < activeNodes; i++)
			{
				if (nodes[i].renderedObject2D != renderedObject2D)
				{
					continue;
				}
				int last = activeNodes - 1;
				if (i != last)
				{
					nodes[i].GraphLayerCopy(nodes[last]);
				}
				nodes[last].PrepareForRemoval();
				activeNodes--;
				return;
			}
		}

		public void RemoveAllNodes()
		{
			for (int i = 0; i < activeNodes; i++)
			{
				nodes[i].PrepareForRemoval();
			}
			activeNodes = 0;
		}
	}
}
