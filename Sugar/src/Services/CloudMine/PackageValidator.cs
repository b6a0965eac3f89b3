/*
 * Reports whether the local packages match the server manifest for this client version by posting
 * PackageValidationComplete with a bool. The local manifest is rebuilt on each Validate call. A
 * failed fetch or a missing manifest leaves the result at true, so only a fetched manifest can
 * report false, through CheckForNewPackages.
 */
using UnityEngine;
using CloudMineSDK.Model.Responses;
using CloudMineSDK.Services;
using Sugar.Packages;
using Sugar.Common;

namespace Sugar.Services.CloudMine
{
	public class PackageValidator : PackageProcess
	{
		private LocalManifest localManifest;

		public PackageValidator(CMApplicationService applicationService) : base(applicationService)
		{
		}

		public void Validate()
		{
			localManifest = LocalManifest.CreateLocalManifest();
			GetManifest(GetManifestResponse);
		}

		private void GetManifestResponse(CMObjectFetchResponse<Manifest> response)
		{
			if (shutdown) { return; }

			var isValid = true;

			if (response.IsSuccess)
			{
				var manifest = response.Success[manifestName];
				if (manifest != null)
				{
					isValid = localManifest.CheckForNewPackages(manifest);
				}
			}
			Messages.Post<bool>(MessageType.CloudMine, CloudMineMessage.PackageValidationComplete, isValid);
		}
	}
}
