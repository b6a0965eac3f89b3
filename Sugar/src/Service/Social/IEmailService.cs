using UnityEngine;

namespace Sugar.Service.Social
{
    /// <summary>
    /// isHTML chooses how the body is read.
    /// </summary>
    public interface IEmailService
    {
        /// <summary>
        /// Show Social Composer for email - no attachments
        /// </summary>
        void ShowComposer(string toAddress, string subject, string body, bool isHTML);

        /// <summary>
        /// Show Social Composer for email - w/ attachment
        /// </summary>
        void ShowComposerWithAttachment(string filePathToAttachment, string attachmentMimeType, string attachmentFilename, string toAddress, string subject, string body, bool isHTML);
    }
}
