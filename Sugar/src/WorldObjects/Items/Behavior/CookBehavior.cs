/*
 * Base NPC behavior with walkHomeChance 100, so walks go home whenever a home is valid.
 */
namespace Sugar.WorldObjects.Items.Behavior
{
	public class CookBehavior : NpcBehavior
	{
		protected override void SetValues()
		{
			base.SetValues();
			walkHomeChance = 100;
		}
	}
}
