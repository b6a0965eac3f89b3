/*
 * Tutorial step that adds nothing beyond the default step's cleanup.
 */
using DG.Tweening;

namespace Sugar.Tutorial
{
	public class BackToNormalMode : DefaultStep
	{
		
		public override string Cleanup ()
		{
			string step = base.Cleanup ();
			
			return step;
		}
	}
}
