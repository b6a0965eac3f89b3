/*
 * Backs the knight-hiring canvas with Unity-assigned gold and jewel text and image fields.
 * Properties wrap these fields to meet IAdventurerCanvas. A static factory builds each instance
 * from its prefab and initializes it as a BaseCanvas.
 */
using UnityEngine;

using Sugar.Common;
using Sugar.UI;
using Sugar.UI.Quests;
using UnityEngine.UI;

namespace Sugar
{
	public class HireKnightCanvasScript : BaseCanvas, IAdventurerCanvas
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
		/// The as-cast returns null rather than throwing when the canvas window is not an
		/// AddAdventurerWindowScript.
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
		public static HireKnightCanvasScript Create( string layer, int sortingOrder )
		{
			// Each call loads and instantiates the prefab again, so every call yields a separate
			// canvas; the as-cast gives null if the asset is not a GameObject.
			GameObject gameObject = Instantiate( Resources.Load( "UI/Quests/Prefabs/HireKnightCanvas" ) ) as GameObject;

			HireKnightCanvasScript canvasComponent = gameObject.GetComponent<HireKnightCanvasScript>();

			// Layer and sorting order are applied before the component is handed back, so callers
			// receive a canvas that is ready to use.
			BaseCanvas.Initialize( canvasComponent, layer, sortingOrder );

			return canvasComponent;
		}
		#endregion







	}
}
