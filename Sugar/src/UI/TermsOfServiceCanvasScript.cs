/*
 * A terms-of-service canvas. Accepting posts the TosAccepted startup message, writes the current
 * UTC date in long-date form to the terms file in the application root, and closes the window. The
 * other two buttons open the terms and privacy pages in a web view.
 */
using System;
using Sugar.Services;
using Sugar.Services.Startup;
using UnityEngine.UI;
using UnityEngine;
using Sugar;
using Sugar.Common;
using System.IO;

namespace Sugar.UI
{
	public class TermsOfServiceCanvasScript : BaseCanvas
	{
		public Text AgreementText;

		public static TermsOfServiceCanvasScript Create (string layer, int sortingOrder)
		{
			var prefab = UnityEngine.Object.Instantiate (Resources.Load ("UI/MessageBox/Prefabs/TermsOfServiceCanvas"));
			var script = (prefab as GameObject).GetComponent<TermsOfServiceCanvasScript> ();
			BaseCanvas.Initialize (script, layer, sortingOrder);
			return script;
		}
		
		public void OnAcceptClicked()
		{			
			Messages.Post(MessageType.Startup, StartupMessage.TosAccepted);
			// WriteAllText creates or overwrites the file, so accepting again replaces the stored
			// date.
			System.IO.File.WriteAllText(PathUtility.GetTOSFilePath(), System.DateTime.UtcNow.ToLongDateString());
			this.Window.Close();
		}

		public void OnTOSClicked()
		{
			Sugar.Application.SystemServices.ShowWebView("http://www.studio.example/tos.htm");
		}

		public void OnPrivacyClicked()
		{
			Sugar.Application.SystemServices.ShowWebView("http://www.studio.example/privacy.htm");	
		}
	}
}
