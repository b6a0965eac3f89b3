using UnityEngine;

namespace Sugar.Service.Social
{
    /// <summary>
    /// This is the social composer for SMS.
    /// </summary>
    public interface ISMSService
    {
        /// <summary>
        /// Show Social Composer for SMS following single signature above
        /// </summary>
        void ShowComposer(string body);

        /// <summary>
        /// Show Social Composer for SMS allowing for array of recipients
        /// </summary>
        void ShowComposer(string[] recipients, string body);
    }
}
