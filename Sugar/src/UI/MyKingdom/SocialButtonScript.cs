/*
 * The base for kingdom social buttons: SetComponents names the GameObject after the ID and wires
 * ClickHandler, which closes the kingdom window.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Sugar.UI.MyKingdom
{
    public class SocialButtonScript : MonoBehaviour
    {
        public Button Button;
        public TextWrapper Text;

        protected string id;

        protected void SetComponents(string displayName, string cloudMineId)
        {
            gameObject.name = cloudMineId;
            // Each call adds another listener, so calling SetComponents twice makes one click run
            // the handler twice.
            Button.onClick.AddListener(ClickHandler);
            id = cloudMineId;
            Text.text = displayName;
        }

        protected virtual void ClickHandler()
        {
            Application.SystemServices.SceneResources.UIManager.MyKingdomCanvas.GetWindow().Close(false);
        }

        
    }
}
