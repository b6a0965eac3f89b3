/*
 * Implements the Twitter service interface with empty methods; ShowComposer never invokes its
 * completion callback.
 */
using UnityEngine;
using System;

namespace Sugar.Services.Social.Twitter
{
	public class TwitterService : ITwitterService
	{
		public void Initialize()
		{
		}

        public void ShowComposer(string message, string pathToImage, string link, Action<bool> completed = null)
        {
        }
	}
}
