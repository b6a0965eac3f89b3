/*
 * Implements the Facebook service interface with fixed results and no side effects. IsLoggedIn and
 * CanUserUseComposer are always false, and every method body is empty. As a result, the callbacks
 * given to Login, GetFriends, ShowComposer, Share and ProfileImageForId are never invoked.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Sugar.Services.Social.Facebook
{
	public class FacebookService : IFacebookService
	{
		public void Login (Action<bool> theLoginCallback)
		{
			
		}
		
		public bool CanUserUseComposer {
			get {
				return false;
			}
		}

        public void GetFriends(Action <bool> friendsCallCompleted)
		{			
		}
		
		public List<Friend> Friends {
			get {
				// A new empty list is built on each read, so anything added to a returned list is
				// not kept.
				return new List<Friend>();
			}
		}
		
		public bool IsLoggedIn {
			get {
				return false;
			}
		}
		
		public FacebookService ()
		{			
		}
		
		public void Login ()
		{
		}
		
		public void PostMessage (string message)
		{
		}
		
		public void PostMessage (string message, string link, string linkName, string linkToImage, string caption)
		{
		}
		
		public void PostImage (string pathToImage, string message)
		{
		}
		
		
		public void Initialize ()
		{
		}

        public void ShowComposer (string message, string pathToImage, string link, Action<bool> completed)
        {
        }

        public void Share (string link, string name, string picturePath, string caption, string description, Action<bool> completionCallback = null)
        {
        }

		public void ProfileImageForId(string userId, Action<Texture2D> callback)
		{
		}
		
		public void Logout()
		{
		}		
	}
}
