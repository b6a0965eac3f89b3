/*
 * Analytics engagement points; task completion is the only one, at 0.
 */
namespace Sugar.Services.Analytics
{
    public enum EngagementPosition
    {
        onTaskCompletion,
    }
}
