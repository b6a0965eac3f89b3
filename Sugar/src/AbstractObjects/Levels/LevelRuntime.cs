namespace Sugar.AbstractObjects.Levels
{
    /// <summary>
    /// The stored row of the player's level and the experience gathered toward the next one.
    /// </summary>
    public class LevelRuntime : Entity
    {
        public int Current { get; set; }

        public int CurrentExperience { get; set; }
    }
}
