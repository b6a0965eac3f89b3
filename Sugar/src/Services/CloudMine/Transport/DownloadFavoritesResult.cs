/*
 * Outer JSON reply whose result holds the favorites list.
 */
namespace Sugar.Services.CloudMine.Transport
{
    public class DownloadFavoritesResult
    {
        public Favorites result {get; set;}
    }
}
