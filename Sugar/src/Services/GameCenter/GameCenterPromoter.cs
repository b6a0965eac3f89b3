/*
 * Stores a Game Center id given at construction for the promotion step that Promote starts.
 */
using CloudMineSDK.Model.Responses;
using Sugar.Services.CloudMine;

namespace Sugar.Services.GameCenter
{
    /// <summary>
    /// Promote leads to LogIn, whose body is empty.
    /// </summary>
    public class GameCenterPromoter
    {
        /// <summary>
        /// Set once in the constructor and stored as given, null included.
        /// </summary>
        private string gameCenterId;
        
        public GameCenterPromoter( string gameCenterId )
        {
            this.gameCenterId = gameCenterId;
        }

        public void Promote()
        {
            LogIn();
        }

        private void LogIn()
        {
            
        }

        private void LogInResponse( CMUserResponse< DorrivioUserProfile > response )
        {
        }
    }
}
