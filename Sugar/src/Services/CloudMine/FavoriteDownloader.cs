/*
 * Fetches the current user's favorites list from a server-side function and posts it on the
 * message bus as FavoriteDownloadComplete. Download sends the user id, session, and a fixed object
 * name and property. The response callback reads the JSON body, deserializes it, and posts only
 * when every level down to the list is present. After ShutDown, any response that arrives is
 * ignored.
 */
using System.Collections.Generic;
using CloudMineSDK.Model;
using CloudMineSDK.Services;
using CloudMineSDK.Model.Responses;
using System.IO;
using Sugar.Services.CloudMine.Transport;
using Sugar.Common;

namespace Sugar.Services.CloudMine
{
    public class FavoriteDownloader
    {
        private CMApplicationService applicationService;
        private bool shutdown;
        
        public FavoriteDownloader ( CMApplicationService applicationService )
        {
            this.applicationService = applicationService;
        }
        
        public void Download( string userId, string session )
        {
            Dictionary<string,string> parameters = CreateParameters ( userId, session );
            
            applicationService.Run( "dorrivioGetUserObject", DownloadResponse, HTTPMethod.GET, parameters, new CMRequestOptions() );
        }

        private Dictionary<string, string> CreateParameters( string userId, string session )
        {
            Dictionary< string,string> parameters = new Dictionary<string, string>();
            
            parameters[ "userid" ] = userId;
            parameters[ "session" ] = session;
            parameters[ "objectName" ] = "_dorrivio_favorites";
            parameters[ "property" ] = "favorites";
            
            return parameters;
        }

        private void DownloadResponse( CMResponse response )
        {
            // Nothing is posted on failure, on a reply missing any level, or after ShutDown, so
            // listeners get no completion message in those cases.
            if( !shutdown )
            {
                if( response != null && response.IsSuccess )
                {
                    StreamReader reader = new StreamReader( response.DataStream );
                    string jsonString = reader.ReadToEnd();

                    response.DataStream.Close();

                    DownloadFavoritesResult result = Utility.Deserialize<DownloadFavoritesResult>( jsonString );
                    
                    if( result != null && result.result != null && result.result.favorites != null )
                    {
                        List<IdNamePair> favorites = result.result.favorites;
                        Messages.Post<List<IdNamePair>>( MessageType.CloudMine, CloudMineMessage.FavoriteDownloadComplete, favorites );
                    }
                }
            }
        }
        
        public void ShutDown()
        {
            // One-way; no method clears this flag again.
            shutdown = true;
        }
    }
}
