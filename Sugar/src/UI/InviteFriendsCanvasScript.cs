/*
 * A canvas offering email and SMS invitations. Each button passes a fixed invitation text
 * containing a download link to the email or SMS service and then closes the window. Create
 * instantiates the prefab and initializes it with the given layer and sorting order.
 */
using System;
using Sugar.Services;
using UnityEngine.UI;
using UnityEngine;

namespace Sugar.UI
{
	public class InviteFriendsCanvasScript : BaseCanvas
	{
		public static InviteFriendsCanvasScript Create(string layer, int sortingOrder)
		{
			var prefab = UnityEngine.Object.Instantiate(Resources.Load("UI/My Kingdom/Prefabs/InviteFriendsCanvas"));
			var script = (prefab as GameObject).GetComponent<InviteFriendsCanvasScript>();
			
			BaseCanvas.Initialize(script, layer, sortingOrder);
			
			return script;
		}		

		public void OnEmailClicked()
		{
			string body = string.Format("Hey!\n\nI've been playing this new mobile game called Design This Castle that let's you create your dream castle. I'd love for you to join me!\n\nIt's available for free here:\nhttp://m.onelink.me/ONELINK_ID");
			// No recipient address is given, and isHTML false sends the body as plain text.
			Application.SystemServices.EmailService.ShowComposer("", "Design This Castle", body, false);
			Window.Close();
		}

		public void OnSMSClicked()
		{
			string body = string.Format("I've been playing Design This Castle and created an awesome castle. Wanna visit it and make your own? :) It's free at http://m.onelink.me/ONELINK_ID");
			Application.SystemServices.SMSService.ShowComposer(body);
			Window.Close();
		}
	}
}
