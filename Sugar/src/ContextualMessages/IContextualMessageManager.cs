namespace Sugar.Systems.Tutorial
{
	/// <summary>
	/// What Global calls on the hint manager when the game state or sub state changes.
	/// </summary>
	public interface IContextualMessageManager
	{
		void GameStateChanged();
	}
}
