/*
 * Plain holder for a user id, alias and FbId.
 */
namespace Sugar.Services.CloudMine.Transport
{
    public class UserInfo
    {
        public string UserId {get; set;}
        
        public string Alias {get; set;}
        
        public string FbId {get; set;}
    }
}
