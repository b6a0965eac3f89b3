/*
 * Implements the email service interface without any behavior: the composer and both attachment
 * methods return at once, and ShowComposerWithScreenshot returns null rather than an enumerator,
 * so callers must not iterate it or start it as a coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using Sugar;
using Sugar.Service.Social;

namespace Sugar
{
	public class EmailService : Sugar.Service.Social.IEmailService
	{
		public EmailService ()
		{
		}

		public void ShowComposer (string toAddress, string subject, string body, bool isHTML)
		{
			
		}
		
		public IEnumerator ShowComposerWithScreenshot (string toAddress, string subject, string body, bool isHTML)
		{
			return null;
		}
		
		public void ShowComposerWithAttachment(string filePathToAttachment, string attachmentMimeType, string attachmentFilename, string toAddress, string subject, string body, bool isHTML)
		{
		
		}
		
		public void ShowComposerWithAttachment (byte[] attachmentData, string attachmentMimeType, string attachmentFilename, string toAddress, string subject, string body, bool isHTML)
		{
			
		}
		
	}
}
