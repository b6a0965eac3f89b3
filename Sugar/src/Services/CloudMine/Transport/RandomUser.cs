/*
 * User record whose three fields start as empty strings, so ToString prints blanks rather than
 * nulls until they are set.
 */
namespace Sugar.Services.CloudMine.Transport
{
    public class RandomUser
    {
        public RandomUser ()
        {
            Data = string.Empty;
            Name = string.Empty;
            UserId = string.Empty;
        }

        public string Data { get; set; }
        
        public string Name { get; set; }
        
        public string UserId {get; set;}

        public override string ToString ()
        {
            return string.Format ("[RandomUser: Data={0}, Name={1}, UserId={2}]", this.Data, Name, UserId );
        }
    }
}
