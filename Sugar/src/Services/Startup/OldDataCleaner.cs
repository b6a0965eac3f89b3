/*
 * Compares the running app version with the one recorded in the installed-version file and, on any
 * difference, deletes the repositories and package directories.
 */
using Sugar.Common;
using System;
using System.IO;
using File = System.IO.File;

namespace Sugar.Services.Startup
{
    public class OldDataCleaner
    {
        public void Clean()
        {
            if (VersionChanged())
            {
                DeleteOldData();
            }
        }

        /// <summary>
        /// Gets version of game on the device from an InstalledVersion file, which is stored in the player cache.
        /// </summary>
        Version GetInstalledVersion()
        {
            Version installedVersion = new Version("0.0.0.0");
            if(File.Exists(PathUtility.GetInstalledVersionPath()))
            {
                var fileVersion = File.ReadAllText(PathUtility.GetInstalledVersionPath());
                if(!String.IsNullOrEmpty(fileVersion))
                {
                    try
                    {
                        installedVersion = new Version(fileVersion);
                    }
                    catch(Exception e)
                    {
                        // new Version throws on malformed text such as "abc"; the warning is
                        // logged and the default is kept.
                        string msg = String.Format("{0} is not a valid version: {1}", fileVersion, e.Message);
                        Application.LogWarning(msg);
                    }
                }
            }
            return installedVersion;
        }

        bool VersionChanged()
        {
            bool versionChanged = false;

            Version installedVersion = GetInstalledVersion();
            // Any difference counts, downgrades included, and Version treats unset parts as lower,
            // so 1.2 and 1.2.0 differ.
            if (Application.SystemServices.Version.CompareTo(installedVersion) != 0)
            {
                versionChanged = true;
            }
            return versionChanged;
        }

        /// <summary>
        /// Deletes old data, such as repositories and cached packages.
        /// </summary>
        void DeleteOldData()
        {
            PathUtility.DeleteRepositoriesDirectory();
            PathUtility.DeletePackageDirectory();
        }
    }
}
