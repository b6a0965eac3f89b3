/*
 * Outer reply for account initialization; ToString embeds the inner result's own text.
 */
namespace Sugar.Services.CloudMine.Transport
{
    public class DorrivioInitializeAccount
    {
        public DorrivioInitializeAccountResult result { get; set; }
        
        public override string ToString()
        {
            return string.Format ("[DorrivioInitializeAccount: result={0}]", result);
        }
    }
}
