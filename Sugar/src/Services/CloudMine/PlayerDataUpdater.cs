/*
 * Brings a user's local database file up to date from the cloud. It downloads the file only when
 * the cloud last-update timestamp is newer than the local one. The download is buffered in memory,
 * decompressed and written over the file in the player database folder. PlayerDataUpdateComplete
 * is posted whether or not a download happened or succeeded.
 */
using UnityEngine;
using CloudMineSDK.Model;
using CloudMineSDK.Model.Responses;
using CloudMineSDK.Services;
using Sugar.Common;

using System;
using System.IO;
using File = System.IO.File;

namespace Sugar.Services.CloudMine
{
	public class PlayerDataUpdater
	{
		private CMUser<DorrivioUserProfile> user;
		private CMUserService userService;
		private CloudMineUserData userData;

		public PlayerDataUpdater(CMUser<DorrivioUserProfile> user, CMUserService userService, CloudMineUserData userData)
		{
			this.user = user;
			this.userService = userService;
			this.userData = userData;		
		}

		public void Update()
		{
			var local = new LocalTimestamp(user.UserID);
			if (local.IsCloudTimestampNewer(userData.LastUpdate))
			{
				DownloadPlayerData();
			}
			else
			{
				UpdateComplete();
			}
		}

		private void DownloadPlayerData()
		{
			var options = new CMRequestOptions();
			options.ContentType = "application/octet-stream";
			userService.Download(userData.SqlFilename.Value, user, DownloadPlayerDataResponse, options);
		}

		private void DownloadPlayerDataResponse (CMFileResponse response)
		{
			if (response.IsSuccess)
			{
				var dataStream = response.DataStream;

				// A null or empty stream leaves the local file untouched.
				if (dataStream != null && dataStream.Length > 0)
				{
					using (var intermediateStream = new MemoryStream())
					{
						dataStream.CopyTo(intermediateStream);
						var path = string.Format("{0}/{1}", PathUtility.GetPlayerDatabaseFolder(), userData.SqlFilename.Value);
						using (var fileStream = File.Create(path))
						{
							// The whole response is read into memory first so it can be
							// decompressed as a single byte array before writing.
							var compressedBytes = intermediateStream.ToArray();
							var decompressedBytes = compressedBytes.Decompress();
							fileStream.Write(decompressedBytes, 0, decompressedBytes.Length);
						}
					}
					dataStream.Close();
				}
			}
			UpdateComplete();
		}

		private void UpdateComplete()
		{
			Messages.Post(MessageType.CloudMine, CloudMineMessage.PlayerDataUpdateComplete);
		}
	}
}
