/*
 * Counter row keyed by IndexId 1; Id holds the last issued value.
 */
namespace Sugar.Data
{
    public class IdGeneration
    {
        [AutoIncrement, PrimaryKey]
        public int IndexId { get; set; }
        public int Id { get; set; }

        public IdGeneration() { }
    }
}
