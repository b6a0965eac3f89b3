/*
 * A stored entity with an id, a parent id and type, and a storage class.
 */
namespace Sugar
{
    public interface IEntity
    {
        int Id { get; set; }
        int ParentId { get; set; }
        string ParentType { get; set; }
        string StorageClass { get; }
    }
}
