using System.Collections.Generic;

namespace Sugar.Services.AndroidService
{
    /// <summary>
    /// The Android store and Facebook app hand-offs: this device has neither app, so the pages asked for are
    /// recorded and the Facebook page goes to the browser by its URL.
    /// </summary>
    public class AndroidService : IAndroidService
    {
        public List<string> OpenedPages { get; private set; }

        public AndroidService()
        {
            OpenedPages = new List<string>();
        }

        public void OpenReviewPage()
        {
            OpenedPages.Add("review");
            UnityEngine.Debug.Log("AndroidService: review page asked");
        }

        public void OpenFacebookPage(string facebookURL, string facebookPageId)
        {
            OpenedPages.Add(facebookURL);
            UnityEngine.Application.OpenURL(facebookURL);
        }
    }
}
