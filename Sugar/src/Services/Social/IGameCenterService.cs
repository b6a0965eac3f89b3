namespace Sugar.Services.Social
{
    /// <summary>
    /// Game Center service.
    /// </summary>
	public interface IGameCenterService
	{
        /// <summary>
        /// Alias is read-only.
        /// </summary>
        string Alias { get; }
        void Authenticate(string id);
        void Reauthenticate();
	}
}
