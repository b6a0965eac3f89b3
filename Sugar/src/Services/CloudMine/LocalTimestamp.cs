/*
 * Reads a user's local last-update timestamp from a file and compares it with the cloud's
 * timestamp. A missing file is created holding -1, and any unparseable text also counts as -1, so
 * the cloud is newer only when its parsed value is strictly greater. For example, local -1 and
 * cloud "1500" gives true, while two unparseable values give -1 > -1, which is false.
 */
using Sugar.Common;
using CloudMineLastUpdate = Sugar.Services.CloudMine.CloudMineObjects.LastUpdate;

using System.IO;
using File = System.IO.File;

namespace Sugar.Services.CloudMine
{
	public class LocalTimestamp
	{
		private const long defaultValue = -1;
		
		private string userId;

		public long Value { get; private set;}

		public LocalTimestamp(string userId)
		{
			this.userId = userId;
			Value = GetLocalTimestamp(userId);
		}

		public bool IsCloudTimestampNewer(CloudMineLastUpdate lastUpdate)
		{
			var cloudTimestamp = Parse(lastUpdate.Value);
			var isNewer = cloudTimestamp > Value;
			return isNewer;
		}

		private static long GetLocalTimestamp(string userId)
		{
			var path = PathUtility.GetTimeStampFilePath(userId);
			if (!File.Exists(path))
			{
				File.WriteAllText(path, defaultValue.ToString());
			}
			var contents = File.ReadAllText(path);
			var value = Parse(contents);
			return value;
		}

		private static long Parse(string timestamp)
		{
			long validTimestamp;
			if (!long.TryParse(timestamp, out validTimestamp))
			{
				validTimestamp = defaultValue;
			}
			return validTimestamp;
		}
	}
}
