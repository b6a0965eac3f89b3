/*
 * A coroutine that holds startup until the terms of service are accepted. If the file at
 * GetTOSFilePath does not exist, it opens the terms canvas and waits on a MessageLock for the
 * Startup TosAccepted message. If the file exists, it only yields a single null.
 */
using UnityEngine;
using System.Collections;
using System.IO;

namespace Sugar.Services.Startup
{
	public class TosLock
	{
		public IEnumerator WaitForAcceptance()
		{
			if (!File.Exists(Common.PathUtility.GetTOSFilePath()))
			{
				Application.SystemServices.SceneResources.UIManager.TermsOfServiceCanvas.GetWindow().Open(true);
				Common.MessageLock messageLock = new Common.MessageLock(Common.MessageType.Startup, StartupMessage.TosAccepted);
				yield return messageLock.Lock();
			}

			yield return null;
		}
	}
}
