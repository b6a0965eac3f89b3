namespace Sugar.AbstractObjects.DirectedGraphs
{
	/// <summary>
	/// An axis-aligned box given by its extent on three axes (world or isometric screen axes).
	/// </summary>
	public class Box
	{
		public float xMin, xMax, yMin, yMax, zMin, zMax;

		public Box(float xMin, float xMax, float yMin, float yMax, float zMin, float zMax)
		{
			this.xMin = xMin;
			this.xMax = xMax;
			this.yMin = yMin;
			this.yMax = yMax;
			this.zMin = zMin;
			this.zMax = zMax;
		}
	}

	/// <summary>
	/// A rectangle given by its extent on two axes.
	/// </summary>
	public class Rectangle
	{
		public float xMin, xMax, yMin, yMax;

		public Rectangle(float xMin, float xMax, float yMin, float yMax)
		{
			this.xMin = xMin;
			this.xMax = xMax;
			this.yMin = yMin;
			this.yMax = yMax;
		}
	}
}
