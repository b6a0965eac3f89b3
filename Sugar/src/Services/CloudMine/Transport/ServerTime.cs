/*
 * Outer server-time reply; ToString embeds the inner result's text.
 */
namespace Sugar.Services.CloudMine.Transport
{
    public class ServerTime
    {
        public ServerTimeResult result { get; set; }
        
        public override string ToString()
        {
            return string.Format ("[ServerTime: result={0}]", result);
        }
    }
}
