/*
 * Opens the review page, or a Facebook page by URL and id.
 */
namespace Sugar.Services.AndroidService
{
    public interface IAndroidService
    {
        void OpenReviewPage();
        void OpenFacebookPage(string facebookURL, string facebookPageId);
    }
}
