/*
 * Both directions build the same five request parameters and differ only in the op value:
 * append_if_unique for Add and remove for Remove. Requests go out as GET calls to the server-side
 * function. The reply is only drained and closed, with no result checked or posted, so callers get
 * no signal of success or failure.
 */
using System.Collections.Generic;
using CloudMineSDK.Model;
using CloudMineSDK.Services;
using CloudMineSDK.Model.Responses;
using System.IO;

namespace Sugar.Services.CloudMine
{
    /// <summary>
    /// Adds or removes one favorite on the backend through the dorrivioUpdateFavorite call.
    /// </summary>
    public class FavoriteUpdater
    {
        private CMApplicationService applicationService;
        
        public FavoriteUpdater ( CMApplicationService applicationService )
        {
            this.applicationService = applicationService;
        }
        
        public void Add( string userId, string userAlias, string favoriteId, string favoriteAlias, string session ) 
        {
            // The caller's own id and alias are sent as the follower fields, and the target's id
            // and alias as the favorite fields.
            Dictionary<string,string> parameters = CreateParameters ( userId, userAlias, favoriteId, favoriteAlias, session  );
            parameters[ "op" ] = "append_if_unique";
            
            applicationService.Run( "dorrivioUpdateFavorite", DownloadResponse, HTTPMethod.GET, parameters, new CMRequestOptions() );
        }

        public void Remove( string userId, string userAlias, string favoriteId, string favoriteAlias, string session ) 
        {
            Dictionary<string,string> parameters = CreateParameters ( userId, userAlias, favoriteId, favoriteAlias, session  );
            parameters[ "op" ] = "remove";
            
            applicationService.Run( "dorrivioUpdateFavorite", DownloadResponse, HTTPMethod.GET, parameters, new CMRequestOptions() );
        }

        private Dictionary<string, string> CreateParameters( string userId, string userAlias, string favoriteId, string favoriteAlias, string session  )
        {
            Dictionary< string,string> parameters = new Dictionary<string, string>();
            
            parameters[ "followerId" ] = userId;
            parameters[ "followerName" ] = userAlias;
            parameters[ "session" ] = session;
            parameters[ "favoriteId" ] = favoriteId;
            parameters[ "favoriteName" ] = favoriteAlias;
            
            return parameters;
        }

        private void DownloadResponse( CMResponse response )
        {
            // Reads the body to the end and discards it so the stream can be closed; a null
            // response or stream is skipped.
            if( response != null && response.DataStream != null )
            {
                StreamReader reader = new StreamReader( response.DataStream );
                reader.ReadToEnd();
                response.DataStream.Close();
            }
        }
    }
}
