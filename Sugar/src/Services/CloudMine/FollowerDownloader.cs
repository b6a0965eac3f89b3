/*
 * Fetches the current user's followers through the same server-side function that
 * FavoriteDownloader calls, selecting the followers object and property instead, and posts the
 * list as FollowersDownloadComplete. The request carries the user id and session. The callback
 * decodes the JSON reply and posts only when the response succeeded and the result, its inner
 * result and the list are all non-null. After ShutDown every later response is dropped.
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
    public class FollowerDownloader
    {
        private CMApplicationService applicationService;
        private bool shutdown;
        
        public FollowerDownloader ( CMApplicationService applicationService )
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
            parameters[ "objectName" ] = "_dorrivio_followers";
            parameters[ "property" ] = "followers";
            
            return parameters;
        }

        private void DownloadResponse( CMResponse response )
        {
            // Checked when the reply arrives, so a request sent before ShutDown is still dropped
            // if it answers afterwards.
            if( !shutdown )
            {
                if( response != null && response.IsSuccess )
                {
                    StreamReader reader = new StreamReader( response.DataStream );
                    string jsonString = reader.ReadToEnd();

                    response.DataStream.Close();

                    // Expects JSON shaped as a result object that holds a followers array of id
                    // and name pairs.
                    DownloadFollowersResult result = Utility.Deserialize<DownloadFollowersResult>( jsonString );
                    
                    if( result != null && result.result != null && result.result.followers != null )
                    {
                        List<IdNamePair> followers = result.result.followers;
                        Messages.Post<List<IdNamePair>>( MessageType.CloudMine, CloudMineMessage.FollowersDownloadComplete, followers );
                    }
                }
            }
        }

        public void ShutDown()
        {
            shutdown = true;
        }
    }
}
