/*
 * Holds a visited player's alias, id and database file path.
 */
namespace Sugar.Services.Visit
{
    public class VisitData
    {
        public string UserAlias { get; set; }
        public string UserId { get; set; }
        public string DatabasePath { get; set; }
    }
}
