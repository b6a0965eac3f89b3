namespace Sugar.Services.AndroidService
{
    /// <summary>
    /// The Android store and Facebook app hand-offs: this device has neither app, so the review page asked for is
    /// logged and the Facebook page goes to the browser by its URL.
    /// </summary>
    public class AndroidService : IAndroidService
    {
        public void OpenReviewPage()
        {
            UnityEngine.Debug.Log("AndroidService: review page asked");
        }

        public void OpenFacebookPage(string facebookURL, string facebookPageId)
        {
            UnityEngine.Application.OpenURL(facebookURL);
        }
    }
}
