namespace Sugar
{
    /// <summary>
    /// A Facebook friend of the player: display name and Facebook user id.
    /// </summary>
    public class Friend
    {
        public string Name { get; set; }
        public string FbId { get; set; }
    }
}
