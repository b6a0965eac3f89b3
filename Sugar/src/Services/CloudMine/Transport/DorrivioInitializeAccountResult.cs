/*
 * Inner account-initialization result carrying the user profile.
 */
using Sugar.Services.CloudMine.Transport;

namespace Sugar.Services.CloudMine.Transport
{
    public class DorrivioInitializeAccountResult
    {
        public DorrivioUserProfile DorrivioUserProfile { get; set; }
    }
}
