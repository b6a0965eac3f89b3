// Stand-in for UnityEngine.Social and UnityEngine.SocialPlatforms: plain, only what the game calls.
// The platform is a device with no account: signing in always answers "not signed in".
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public static class Social
    {
        public static ISocialPlatform Active { get; set; } = new Local();
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface IUserProfile
    {
        string userName { get; }
        string id { get; }
    }

    public interface ILocalUser : IUserProfile
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
    }

    public class Local : ISocialPlatform
    {
        private readonly LocalUser user = new LocalUser();

        public ILocalUser localUser { get { return user; } }

        private class LocalUser : ILocalUser
        {
            public string userName { get { return string.Empty; } }
            public string id { get { return string.Empty; } }
            public bool authenticated { get { return false; } }

            public void Authenticate(Action<bool> callback)
            {
                callback(false);
            }
        }
    }
}
