/*
 * JSON-mapped id and name pair. The parameterless constructor lets the deserializer create
 * instances, and the other constructor builds one directly.
 */
using CloudMineSDK.Model;
using Newtonsoft.Json;

namespace Sugar.Services.CloudMine.Transport
{
    public class IdNamePair : CMObject
    {
        [ JsonProperty ]
        public string id { get; set; }
        
        [ JsonProperty ]
        public string name { get; set; }
        
        public IdNamePair ()
        {
            
        }
        
        public IdNamePair( string id, string name )
        {
            this.id = id;
            this.name = name;
        }
    }
}
