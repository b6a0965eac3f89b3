/*
 * Initializes the service, then shows a composer with a message, an image path, a link and an
 * optional callback.
 */
using System;
using UnityEngine;

namespace Sugar.Services.Social.Twitter
{
    public interface ITwitterService
    {
        void Initialize();
        void ShowComposer(string message, string pathToImage, string link, Action<bool> completionCallback = null);
    }
}
