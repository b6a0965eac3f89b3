/*
 * Reports with one read-only flag whether a connection is reachable.
 */
namespace Sugar.Service
{
    public interface IReachablity
    {
        bool IsReachable { get; }
    }
}
