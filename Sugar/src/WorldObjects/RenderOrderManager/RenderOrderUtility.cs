/*
 * Static helpers that turn Unity Bounds into camera-relative boxes and their isometric screen
 * extents. The overloads that take Bounds first rotate them with CreateAxisAlignedBoxFromBounds,
 * then apply the projection formulas.
 */
using UnityEngine;
using Sugar.AbstractObjects.DirectedGraphs;
using Sugar.WorldObjects.Items;

namespace Sugar.WorldObjects.RenderOrderManager
{
	public static class RenderOrderUtility
	{
		/// <summary>
		/// √3/√2, which equals √6/2, the height factor RenderOrderNode also uses.
		/// </summary>
		private const float SQRT3_DIV_SQRT2 = 1.22474487f;
		private const float SQRT2_DIV_2 = 0.707106769f;

		public static Rectangle CreateIsoRectangle(Bounds bounds, int cameraOrientation)
		{
			return CreateIsoRectangle(CreateAxisAlignedBoxFromBounds(bounds, cameraOrientation));
		}

		public static Rectangle CreateIsoRectangle(Box axisAlignedBox)
		{
			// Height moves screen x down and y up, so xMin takes yMax. For x 0 to 1, y 0 to 2 and
			// z 0 to 1, x runs from about -2.449 to 1 and y from 0 to about 3.449.
			float xMin = axisAlignedBox.xMin - axisAlignedBox.yMax * SQRT3_DIV_SQRT2;
			float xMax = axisAlignedBox.xMax - axisAlignedBox.yMin * SQRT3_DIV_SQRT2;
			float yMin = axisAlignedBox.zMin + axisAlignedBox.yMin * SQRT3_DIV_SQRT2;
			float yMax = axisAlignedBox.zMax + axisAlignedBox.yMax * SQRT3_DIV_SQRT2;
			return new Rectangle(xMin, xMax, yMin, yMax);
		}

		public static Box CreateIsoBox(Bounds bounds, int cameraOrientation)
		{
			return CreateIsoBox(CreateAxisAlignedBoxFromBounds(bounds, cameraOrientation));
		}

		public static Box CreateIsoBox(Box axisAlignedBox)
		{
			float xMin = axisAlignedBox.xMin - axisAlignedBox.yMax * SQRT3_DIV_SQRT2;
			float xMax = axisAlignedBox.xMax - axisAlignedBox.yMin * SQRT3_DIV_SQRT2;
			float yMin = axisAlignedBox.zMin + axisAlignedBox.yMin * SQRT3_DIV_SQRT2;
			float yMax = axisAlignedBox.zMax + axisAlignedBox.yMax * SQRT3_DIV_SQRT2;
			// The h range is the ground diagonal (x + z) scaled by √2/2, and it fills the Box's
			// last two slots.
			float hMin = (axisAlignedBox.xMin + axisAlignedBox.zMin) * SQRT2_DIV_2;
			float hMax = (axisAlignedBox.xMax + axisAlignedBox.zMax) * SQRT2_DIV_2;
			return new Box(xMin, xMax, yMin, yMax, hMin, hMax);
		}

		/// <summary>
		/// Rotates the center a quarter turn per orientation about the vertical axis: orientation 1
		/// maps (2, 0, 5) to (-5, 0, 2). Odd orientations swap the x and z extents, which need no
		/// sign change because they are half-sizes. Orientation 0 and any other value leave the
		/// bounds as they are.
		/// </summary>
		public static Box CreateAxisAlignedBoxFromBounds(Bounds bounds, int cameraOrientation)
		{
			var center = bounds.center;
			var extents = bounds.extents;
			
			switch (cameraOrientation)
			{
				case 1:
					center.Set(center.z * -1, center.y, center.x);
					extents.Set(extents.z, extents.y, extents.x);
					break;
				case 2:
					center.Set(center.x * -1, center.y, center.z * -1);
					break;
				case 3:
					center.Set(center.z, center.y, center.x * -1);
					extents.Set(extents.z, extents.y, extents.x);
					break;
				default:
					break;
			}

			var minX = center.x - extents.x;
			var maxX = center.x + extents.x;
			var minY = center.y - extents.y;
			var maxY = center.y + extents.y;
			var minZ = center.z - extents.z;
			var maxZ = center.z + extents.z;
			return new Box(minX, maxX, minY, maxY, minZ, maxZ);
		}
	}
}
