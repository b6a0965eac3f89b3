/*
 * A GameSession that, after the base StartEnd hook, posts ObserverSessionStartComplete just before
 * Start sets LoadComplete.
 */
using Sugar.AbstractObjects;
using Sugar.Common;

namespace Sugar.Services.Player
{
    public class ObserverSession : GameSession
    {
        public ObserverSession(string userDataPath) : base(userDataPath)
        {
        }

        protected override void StartEnd()
        {
            base.StartEnd();

            Messages.Post(MessageType.Player, PlayerMessage.ObserverSessionStartComplete);
        }
    }
}
