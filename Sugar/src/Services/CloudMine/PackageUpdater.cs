/*
 * Brings local packages up to date with the server manifest. The flow fetches the manifest,
 * selects names that are not yet unpacked locally, downloads each one into the packages directory
 * and posts DownloadPackagesComplete. If the fetch fails, it is logged and retried every two
 * seconds until it succeeds or ShutDown is called.
 */
using UnityEngine;
using CloudMineSDK.Model.Responses;
using CloudMineSDK.Model;
using CloudMineSDK.Services;
using Sugar.Packages;
using Sugar.Common;
using System.IO;
using File = System.IO.File;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Sugar.Services.CloudMine
{
	public class PackageUpdater : PackageProcess
	{
		private LocalManifest localManifest;
		private Counter downloadCounter;

		public PackageUpdater(LocalManifest manifest, CMApplicationService applicationService) : base(applicationService)
		{
			localManifest = manifest;
		}

		public void UpdatePackages()
		{
			GetManifest(GetManifestResponse);
		}

		private void GetManifestResponse(CMObjectFetchResponse<Manifest> response)
		{
			if (shutdown) { return; }

			if (response.IsSuccess)
			{
				var manifest = response.Success[manifestName];
				if (manifest != null)
				{
					GetPackages(manifest.PackageNames);
				}
				else
				{
					// A successful fetch with no manifest for this version counts as nothing to
					// download.
					DownloadPackagesComplete();
				}
			}
			else
			{
				Application.LogError("Failure", "GetManifestResponse", response.Status.ToString());
				Application.SystemServices.RunAsCoroutine(WaitTwoSecondsAndUpdateAgain);
			}
		}

		private IEnumerator WaitTwoSecondsAndUpdateAgain()
		{
			yield return new WaitForSeconds(2f);
			if (!shutdown) { UpdatePackages(); }
		}

		private void GetPackages(List<string> packageNames)
		{
			// Packages listed locally but not yet unpacked count as missing and are downloaded
			// again.
			var localManifestPackageNames = localManifest.ManifestEntries.Where(e => e.Unpacked).Select(e => e.PackageName);
			var newPackageNames = packageNames.Except(localManifestPackageNames).ToList();
			if (newPackageNames.Count > 0)
			{
				// Names are sorted in place before downloading, and the same sorted list is sent
				// with NewPackagesRequired after all downloads have started.
				newPackageNames.Sort();
				DownloadPackages(newPackageNames);
				Messages.Post<List<string>>(MessageType.CloudMine, CloudMineMessage.NewPackagesRequired, newPackageNames);
			}
			else
			{
				DownloadPackagesComplete();
			}
		}

		private void DownloadPackages(List<string> packageNames)
		{
			var options = new CMRequestOptions();
			options.ContentType = "application/octet-stream";

			var remainingDownloads = packageNames.Count;
			// The counter is sized to the number of downloads and is handed
			// DownloadPackagesComplete as its callback.
			downloadCounter = new Counter(remainingDownloads, DownloadPackagesComplete);

			for (var i=0; i<remainingDownloads; i++)
			{
				// Declared inside the loop so each callback captures its own package name rather
				// than a shared variable.
				var packageName = packageNames[i];
				applicationService.Download(packageName, (response) => { DownloadPackageResponse(packageName, response); }, options);
			}
		}

		private void DownloadPackageResponse(string packageName, CMFileResponse response)
		{
			if (shutdown) { return; }
			
			if (response.IsSuccess)
			{
				var path = string.Format("{0}/{1}", PathUtility.GetPackagesDirectory(), packageName);
				// File.Create overwrites any existing file of the same name.
				using (var fileStream = File.Create(path))
				{
					response.DataStream.CopyTo(fileStream);
				}

				response.DataStream.Close();
			}
			else
			{
				Application.LogError("Failure", "DownloadPackageResponse", string.Format("File {0} - Error Code: {1}", packageName, response.Status));
			}
			// Failed downloads also increment the counter, so one failure does not hold back
			// completion. A reply arriving after shutdown returns before this point.
			downloadCounter.Increment();
		}

		private void DownloadPackagesComplete()
		{
			Messages.Post(MessageType.CloudMine, CloudMineMessage.DownloadPackagesComplete);
		}
	}
}
