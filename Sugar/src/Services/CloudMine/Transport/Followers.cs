/*
 * Cloud object whose JSON followers array maps to id and name pairs.
 */
using CloudMineSDK.Model;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Sugar.Services.CloudMine.Transport
{
    public class Followers : CMObject
    {
        [ JsonProperty ]
        public List<IdNamePair> followers { get; set; }
    }
}
