using UnityEngine;


namespace Sugar.Tutorial
{
/// <summary>
/// Closes the trade route reward window when the step is cleaned up.
/// </summary>
public class AcceptMerchantReward : DefaultStep 
{
	#region implemented abstract members of AbstractTutorialStep
	
	public override string Cleanup ()
	{
		// Closes the reward window before base cleanup, so the window does not stay open after the
		// step.
		var redeem = Application.SystemServices.SceneResources.UIManager.RedeemTradeRouteCanvas;
		redeem.GetWindow ().Close (true);
		
		return base.Cleanup ();
	}
	
	#endregion
}
}
