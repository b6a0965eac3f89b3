namespace Sugar
{
    /// <summary>
    /// Base of every stored row: Id is its SQLite primary key, ParentId and ParentType name the row that owns it.
    /// </summary>
    public class Entity : IEntity
    {
        [PrimaryKey]
        public int Id { get; set; }

        public int ParentId { get; set; }

        public string ParentType { get; set; }

        /// <summary>
        /// The row's type name without "Runtime" ("PlotRuntime" gives "Plot"), the same name its controller and
        /// manager give, so a child row's ParentType can be set from it.
        /// </summary>
        [Ignore]
        public string StorageClass
        {
            get { return GetType().Name.Replace("Runtime", string.Empty); }
        }

        /// <summary>
        /// The State values that rows with a removal timer go through.
        /// </summary>
        public static class StateList
        {
            public static class States
            {
                public const string Normal = "Normal";
                public const string Delivery = "Delivery";
                public const string Accept = "Accept";
            }
        }

        public override string ToString()
        {
            return string.Format("[{0}: Id={1}, ParentId={2}, ParentType={3}]", GetType().Name, Id, ParentId, ParentType);
        }
    }
}
