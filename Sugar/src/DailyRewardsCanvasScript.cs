/*
 * Daily rewards canvas created from a prefab and initialised through BaseCanvas, with a helper
 * that scrolls the horizontal day list to a chosen day card.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Sugar
{
	namespace UI
	{
		namespace DailyRewards
		{
			public class DailyRewardsCanvasScript : BaseCanvas
			{
				public ScrollRect ScrollRect;
				public GameObject DayContainer;

				public static DailyRewardsCanvasScript Create(string layer, int sortingOrder)
				{
					GameObject go = (GameObject)GameObject.Instantiate(Resources.Load("UI/DailyRewards/Prefabs/DailyRewardsCanvas"));
					DailyRewardsCanvasScript script = go.GetComponent<DailyRewardsCanvasScript>();

					DailyRewardsCanvasScript.Initialize(script, layer, sortingOrder);

					return script;
				}

				/// <summary>
				/// Centres the card using a fixed layout: 12 padding, 174-wide cells, 16 spacing
				/// and 944 visible width. With 7 days and index 3, the container is 1338 and the
				/// card centre is 669. The scrollable width is 394, so (669 - 472) / 394 = 0.5.
				/// Results outside 0 to 1 are clamped.
				/// </summary>
				public void ScrollTo(DayScript day)
				{
					int index = day.transform.GetSiblingIndex();
					int childCount = DayContainer.transform.childCount;

					int offset = 12;
					int cellWidth = 174;
					int spacing = 16;

					int screenWidth = 944;

					float containerWidth = 2*offset + childCount*cellWidth + (childCount - 1)*spacing;
					float posX = offset + index*cellWidth + index*spacing + cellWidth/2f;

					float scrollableWidth = containerWidth - screenWidth;
					float percentage = (posX-(screenWidth/2)) / scrollableWidth;

					var normalized = Mathf.Clamp01(percentage);

					this.ScrollRect.horizontalNormalizedPosition = normalized;
				}
			}
		}
	}
}
