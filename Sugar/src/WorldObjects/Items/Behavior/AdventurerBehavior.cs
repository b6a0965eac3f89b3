/*
 * Wandering for the knight and merchant NPCs, using their camp as home. walkHomeChance 100 makes
 * every remaining walk attempt choose home, and WalkHomeValid always allows it. The target is a
 * random ground point near the camp that IsKnight selects.
 */
using System;
using Sugar.Common;
using Sugar.WorldObjects.Camps;
using Sugar.WorldObjects.Navigation;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Sugar.WorldObjects.Items.Behavior
{
	public class AdventurerBehavior : NpcBehavior
	{
		public bool IsKnight { get; set; }

		protected override void SetValues()
		{
			base.SetValues();
			walkHomeChance = 100;
		}

		/// <summary>
		/// Paths only when Utility.CheckForSpace finds nothing at the target. A pathing failure
		/// goes back through TryWalkSomewhere, which here returns to this method and uses up
		/// another attempt.
		/// </summary>
		protected override void TryWalkToHome(Action<bool> done)
		{
			// Get a new target position
			var target = GetTargetPosition();
			bool isEmpty = Utility.CheckForSpace(target) == null;

			// Only walk there if the position is open
			if (isEmpty)
			{
				FindPath(target, args =>
				{
					if (args.Success)
					{
						WalkToPoint(target);
					}
					else
					{
						TryWalkSomewhere(done);
					}
				});
			}
		}

		private Vector3 GetTargetPosition()
		{
			// insideUnitSphere times 10 gives an offset of up to 10 units in any direction. Its
			// height is discarded below, so the point lies within 10 units of the camp on x and z.
			Vector3 offset = Random.insideUnitSphere*10f;
			CampController camp = GetCamp();

			Vector3 target = camp.RenderedObject.WorldPosition + offset;

			// Keep the AdventurerNPCs from going upwards.
			target.y = 0;

			return target;
		}

		protected override bool WalkHomeValid()
		{
			return true;
		}

		private CampController GetCamp()
		{
			CampManager campManager = Application.SystemServices.SystemManager.CampManager;
			var camp = IsKnight ? campManager.GetKnightCamp() : campManager.GetMerchantCamp();

			return camp;
		}
	}
}
