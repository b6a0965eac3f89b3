/*
 * Outer reply whose result is one RandomUser.
 */
namespace Sugar.Services.CloudMine.Transport
{
    public class UserDownloadResult
    {
        public RandomUser result { get; set; }
    }
}
