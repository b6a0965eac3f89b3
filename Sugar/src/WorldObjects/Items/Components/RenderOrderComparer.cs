/*
 * Holds two boxes per object: an iso box in the h fields and an axis-aligned box in the b fields.
 * It uses them to decide whether one object draws in front of, behind, or independently of
 * another. CompareTo first uses the iso box to rule out overlap. It then resolves the order from
 * the rug flags and the axis-aligned box, with a separate tie-break for two NPCs.
 */
using UnityEngine;
using Sugar;
using Sugar.Common;
using Sugar.AbstractObjects.DirectedGraphs;
using Sugar.WorldObjects.Worlds;

namespace Sugar.WorldObjects.Items.Components
{
	/// <summary>
	/// Used to compare 2 object in object rendering order
	/// </summary>
	public class RenderOrderComparer
	{
		/// <summary>
		/// SetIsoBox fills the h fields and stores the iso box's z range as hHMin and hHMax.
		/// </summary>
		public float hXMin;
		public float hXMax;
		public float hYMin;
		public float hYMax;
		public float hHMin;
		public float hHMax;
		public float bXMin;
		public float bXMax;
		public float bYMin;
		public float bYMax;
		public float bZMin;
		public float bZMax;

		public bool isNPC;
		public bool isRug;
		
		public void SetAxisAlignedBox(Box axisAlignedBox)
		{
			bXMin = axisAlignedBox.xMin;
			bXMax = axisAlignedBox.xMax;
			bYMin = axisAlignedBox.yMin;
			bYMax = axisAlignedBox.yMax;
			bZMin = axisAlignedBox.zMin;
			bZMax = axisAlignedBox.zMax;
		}

		public void SetIsoBox(Box isoBox)
		{
			hXMin = isoBox.xMin;
			hXMax = isoBox.xMax;
			hYMin = isoBox.yMin;
			hYMax = isoBox.yMax;
			hHMin = isoBox.zMin;
			hHMax = isoBox.zMax;
		}

		/// <summary>
		/// Compare this to another Box in terms of render order
		/// </summary>
		/// <param name="other"></param>
		/// <returns></returns>
		public NodeComparisson CompareTo(RenderOrderComparer other)
		{			
			
			//No interaction
			if (((hXMin >= other.hXMax || other.hXMin >= hXMax) ||
				(hYMin >= other.hYMax || other.hYMin >= hYMax) ||
				(hHMin >= other.hHMax || other.hHMin >= hHMax)))
			{
				// Touching edges count as no overlap because the test uses >=. A gap on any single
				// iso axis is enough.
				return NodeComparisson.Independent;
			}

			//Rug
			if (isRug && !other.isRug)
				return NodeComparisson.Behind;
			else if (!isRug && other.isRug)
				return NodeComparisson.Infront;

			
			// Checks run in a fixed order and the first decisive one wins: x separation, then z,
			// then y. For example, this x range [2,4] against the other's [0,2] gives 2 >= 2, so
			// this one is Infront.
			if (bXMin >= other.bXMax)
			{
				return NodeComparisson.Infront;//infront
			}
			if (other.bXMin >= bXMax)
			{
				return NodeComparisson.Behind;//behind
			}


			//Do alternate checks to overwrite the default
			//Somewhat arbitrary decisions	

			if (bZMin >= other.bZMax)
			{
				return NodeComparisson.Behind;
			}
			if (other.bZMin >= bZMax)
			{
				return NodeComparisson.Infront;
			}
			

			if (bYMin >= other.bYMax)
			{
				return NodeComparisson.Infront;
			}
			if (other.bYMin >= bYMax)
			{
				return NodeComparisson.Behind;
			}
			

			//Two NPCs
			if (isNPC && other.isNPC)
			{
				// The smaller value of zMin minus xMax draws in front. For example, this zMin 1
				// and xMax 3 give -2, the other's zMin 2 and xMax 3 give -1, so this one is
				// Infront. Equal values fall back to the higher top.
				if (bZMin - bXMax < other.bZMin - other.bXMax)
				{
					return NodeComparisson.Infront;
				}
				else if (other.bZMin - other.bXMax < bZMin - bXMax)
				{
					return NodeComparisson.Behind;
				}
				else if (bYMax > other.bYMax)
				{
					return NodeComparisson.Infront;
				}
				else
				{
					return NodeComparisson.Behind;
				}
			}
			

			//highest wins
			var top = bYMax;
			var otherTop = other.bYMax;

			if (top > otherTop)
			{
				return NodeComparisson.Infront;
			}
			else if (otherTop > top)
			{
				return NodeComparisson.Behind;
			}

			//overlapping
			if (bZMin - bXMax < other.bZMin - other.bXMax)
			{
				// When the tops are equal, the same z-minus-x measure decides, and an exact tie
				// returns Behind.
				return NodeComparisson.Infront;
			}
			else
			{
				return NodeComparisson.Behind;
			}
		}
	}

}
