/*
 * Base record for placed 2D objects, holding position fields, orientation, a name, state strings
 * and flags, with "NotSet" as the default state and "NotSelected" as the default interaction
 * state.
 */
using UnityEngine;
using Sugar;

namespace Sugar.WorldObjects.Items
{
	public class Object2D : Entity
	{
		public Object2D()
		{
			State = "NotSet";
			InteractiveState = "NotSelected";
		}

		/// <summary>
		/// Chains to the default constructor so named objects also get the default states.
		/// </summary>
		public Object2D(string name) : this()
		{
			Name = name;
		}

		/// <summary>
		/// Composed from and split into the three float fields, which are what actually hold the
		/// position.
		/// </summary>
		[Ignore]
		public Vector3 LocalPosition
		{
			get
			{
				return new Vector3(XPosition, YPosition, ZPosition);
			}
			set
			{
				XPosition = value.x;
				YPosition = value.y;
				ZPosition = value.z;
			}
		}

		public float XPosition { get; set; }
		public float YPosition { get; set; }
		public float ZPosition { get; set; }
		public int LocalOrientation { get; set; }
		public string Name { get; set; }
		public string State { get; set; }
		[Ignore]
		public string InteractiveState { get; set; }
		public bool PlotObject { get; set; }
		public bool Immutable { get; set; }
		public bool TaskConsumed { get; set; }

		public virtual void Initialize(ArtAssetObject toolData)
		{
			Name = toolData.Name;
		}

		public override string ToString()
		{
			string object2dToString = string.Format("[Object2D: LocalPosition={0}, XPosition={1}, YPosition={2}, ZPosition={3}, LocalOrientation={4}, Name={5}, State={6}, InteractiveState={7}, PlotObject={8}, Immutable={9}]",
													LocalPosition, XPosition, YPosition, ZPosition, LocalOrientation, Name, State, InteractiveState, PlotObject, Immutable);
			// Prefixes the Entity base text, so one line shows both layers.
			return string.Format("{0}, {1}", base.ToString(), object2dToString);
		}

	}
}
