/*
 * Cloud object with one JSON-mapped id property.
 */
using CloudMineSDK.Model;
using Newtonsoft.Json;

namespace Sugar.Services.CloudMine.Transport
{
    public class Facebook : CMObject
    {
        [ JsonProperty ]
        public string id { get; set; }
    }
}
