namespace Sugar.AbstractObjects.Storages
{
    /// <summary>
    /// The stored row of one item kept in storage.
    /// </summary>
    public class StorageRuntime : Entity
    {
        public string Name { get; set; }

        public string ControllerType { get; set; }

        public bool QuestReward { get; set; }

        public string State { get; set; }

        public long TimeRemaining { get; set; }

        public long StoredTime { get; set; }

        public bool Viewed { get; set; }

        public bool TaskConsumed { get; set; }
    }
}
