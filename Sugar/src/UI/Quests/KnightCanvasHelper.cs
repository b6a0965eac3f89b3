/*
 * Creates a quest canvas preset to the Knight quest type.
 */
namespace Sugar.UI.Quests
{
	class KnightCanvasHelper
	{
		public static QuestCanvasScript Create(string layer, int sortingOrder) {
			return QuestCanvasScript.Create(QuestWindowScript.QuestType.Knight, layer, sortingOrder);
		}
	}
}
