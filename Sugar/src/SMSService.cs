/*
 * Implements the SMS service interface with both composer overloads doing nothing.
 */
using Sugar;
using Sugar.Service.Social;

namespace Sugar
{
	public class SMSService : Sugar.Service.Social.ISMSService
	{
		public void ShowComposer (string body)
		{			
			
		}
		
		
		public void ShowComposer (string[] recipients,string body)
		{
			
		}		
	}
}
