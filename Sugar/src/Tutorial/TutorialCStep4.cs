/*
 * Tutorial step whose cleanup runs the base cleanup and keeps its result, closes the hire-merchant
 * window and then the merchant window with animation, and returns that result.
 */
using Sugar.Services.Engine;
using Sugar.WorldObjects;
using Sugar.Common;
using UnityEngine;
using Sugar.UI;
using Sugar.UI.Quests;
using Sugar.WorldObjects.Spaces;
using Sugar.UI.Tasks;

namespace Sugar.Tutorial
{
    public class TutorialCStep4 : DefaultStep
    {
        public override string Cleanup()
        {
            string message = base.Cleanup();
            Application.SystemServices.SceneResources.UIManager.HireMerchantCanvas.GetWindow().Close( true );

            Application.SystemServices.SceneResources.UIManager.MerchantCanvas.GetWindow().Close( true );
            return message;
        }
    }
}
