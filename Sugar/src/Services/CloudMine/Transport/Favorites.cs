/*
 * Cloud object whose JSON favorites array maps to id and name pairs.
 */
using CloudMineSDK.Model;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Sugar.Services.CloudMine.Transport
{
    public class Favorites : CMObject
    {
        [ JsonProperty ]
        public List<IdNamePair> favorites { get; set; }
    }
}
