/*
 * Facebook access. It can log in with or without a result callback, log out, and share with an
 * optional completion callback. It exposes a Friends list, fetches friends with a success
 * callback, and loads a profile texture by user id.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Sugar.Services.Social.Facebook
{
    public interface IFacebookService
    {
        List<Friend> Friends { get; }
        bool IsLoggedIn { get; }
        void Initialize();
        void Login(Action<bool> theLoginCallback);
        void Login();
        void Logout();
        void Share(string link, string name, string picturePath, string caption, string description, Action<bool> completionCallback = null);
        void GetFriends(Action<bool> friendsCallCompleted);
        void ProfileImageForId(string userId, Action<Texture2D> callback);
    }
}
