/*
 * Backs the merchant-hiring canvas with Unity-assigned gold and jewel text and image fields.
 * Properties wrap these fields to meet IAdventurerCanvas. A static factory builds each instance
 * from its own prefab and initializes it as a BaseCanvas.
 */
using UnityEngine;

using Sugar.Common;
using Sugar.UI;
using Sugar.UI.Quests;
using UnityEngine.UI;

namespace Sugar
{
	public class HireMerchantCanvasScript : BaseCanvas, IAdventurerCanvas
	{
	    #region Properties
		public TextWrapper goldText;
		public TextWrapper jewelsText;
		public Image jewelsImage;
		public Image goldImage;
		
		public TextWrapper GoldText
		{
			get
			{
				return goldText;
			}
			
			protected set
			{
				goldText = value;
			}
		}
		
		public TextWrapper JewelsText
		{
			get
			{
				return jewelsText;
			}
			
			protected set
			{
				jewelsText = value;
			}
		}
		
		public Image JewelsImage
		{
			get
			{
				return jewelsImage;
			}
			
			protected set
			{
				jewelsImage = value;
			}
		}
		
		public Image GoldImage
		{
			get
			{
				return goldImage;
			}
			
			protected set
			{
				goldImage = value;
			}
		}
		
		/// <summary>
		/// Yields null instead of throwing when the window is some other WindowScript type.
		/// </summary>
		public AddAdventurerWindowScript AddAdventurerWindow
		{
			get
			{
                return this.Window as AddAdventurerWindowScript;
			}
		}
		#endregion
		
		#region
		public static HireMerchantCanvasScript Create( string layer, int sortingOrder )
		{
			// A new canvas is instantiated on each call; the as-cast gives null if the loaded
			// asset is not a GameObject.
			GameObject gameObject = Instantiate( Resources.Load( "UI/Quests/Prefabs/HireMerchantCanvas" ) ) as GameObject;
			
			HireMerchantCanvasScript canvasComponent = gameObject.GetComponent<HireMerchantCanvasScript>();
			
			// Initialize receives the caller's layer and sorting order before the component is
			// returned.
			BaseCanvas.Initialize( canvasComponent, layer, sortingOrder );
			
			return canvasComponent;
		}
		#endregion
	}
}
