/*
 * Base for the package classes: it builds the manifest object name from the client version in
 * three fields when constructed, so each client version fetches its own manifest. It also exposes
 * a shutdown flag that subclass callbacks check before acting.
 */
using UnityEngine;
using CloudMineSDK.Model;
using CloudMineSDK.Model.Responses;
using CloudMineSDK.Services;
using Sugar.Packages;

namespace Sugar.Services.CloudMine
{
	public class PackageProcess
	{
		protected CMApplicationService applicationService;
		protected string manifestName;
		protected bool shutdown;

		protected PackageProcess(CMApplicationService applicationService)
		{
			this.applicationService = applicationService;
			manifestName = GetManifestName();
		}

		protected string GetManifestName()
		{
			var version = Application.SystemServices.Version.ToString(3);
			var manifestName = string.Format("DORRIVIO_{0}_Manifest", version);
			return manifestName;
		}

		protected void GetManifest(System.Action<CMObjectFetchResponse<Manifest>> completionHandler)
		{
			applicationService.GetObject(completionHandler, manifestName);
		}

		public void ShutDown()
		{
			shutdown = true;
		}
	}
}
