/*
 * A protobuf wrapper around a list of dialog portraits.
 */
using System.Collections.Generic;
using Sugar.Common;
using ProtoBuf;
using Sugar.Dialogs;

namespace Sugar.Packages
{
    [ProtoContract]    
    public class PortraitFiles
    {      
        [ProtoMember(1)]
        public List<Portrait> Files
        {
            get;
            set;
        }

        /// <summary>
        /// New instances start with an empty list rather than null.
        /// </summary>
        public PortraitFiles()
        {
            Files = new List<Portrait>();
        }        
    }
}
