/*
 * Creates a quest canvas preset to the Merchant quest type.
 */
namespace Sugar.UI.Quests
{
	class MerchantCanvasHelper
	{
		public static QuestCanvasScript Create(string layer, int sortingOrder) {
			return QuestCanvasScript.Create(QuestWindowScript.QuestType.Merchant, layer, sortingOrder);
		}
	}
}
