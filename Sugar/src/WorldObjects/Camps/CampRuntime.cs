/*
 * Camp record extending Object2D with a level, a type string and a shape id; the resolved
 * ShapeRuntime is held separately under [Ignore].
 */
using System;
using Sugar.AbstractObjects;
using Sugar.WorldObjects.BuildMode.Rooms;
using Sugar.WorldObjects.Items;
using UnityEngine;

namespace Sugar.WorldObjects.Camps
{
	public class CampRuntime : Object2D
	{
		public int Level { get; set; }
		public string Type { get; set; }

		public int ShapeId { get; set; }
		ShapeRuntime shape;
		[Ignore]
		public ShapeRuntime Shape { get { return shape; } set { shape = value; } }

		public CampRuntime()
		{
		}

		public CampRuntime(string name) : base(name)
		{
		}
	}
}
