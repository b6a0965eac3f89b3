using System;
using System.Collections.Generic;

namespace Sugar.Common
{
    /// <summary>
    /// Utility class for the paths and files of the event database.
    /// </summary>
    public static class FileManagement
    {
        /// <summary>
        /// Uses PathUtility to get the path to the event database
        /// </summary>
        public static string DataBasePath
        {
            get
            {
                // Resolved on every read, never cached.
                return PathUtility.GetEventDatabasePath();
            }
        }

        /// <summary>
        /// Uses PathUtility to get the folder of the event database
        /// </summary>
        public static string DataBaseFolder
        {
            get
            {
                return PathUtility.GetEventDatabaseFolder();
            }
        }
        /// <summary>
        /// Lists the database files; currently always returns an empty list.
        /// </summary>
        /// <returns>An empty list.</returns>
        public static List<string> DisplayDatabaseFiles()
        {
            // Always a new, empty list.
            List<string> filenames = new List<string>();
            return filenames;
        }

        /// <summary>
        /// Validates the filename of a database to load; loading itself is not performed.
        /// </summary>
        public static void LoadActionsDB(string filename)
        {
            // A null filename throws ArgumentNullException; any other value returns without
            // effect.
            if (filename == null)
            {
                throw new ArgumentNullException("filename");
            }
        }

        /// <summary>
        /// Validates the filename of a database to save; saving itself is not performed.
        /// </summary>
        public static void SaveActionsDB(string filename)
        {
            // A null filename throws ArgumentNullException; any other value returns without
            // effect.
            if (filename == null)
            {
                throw new ArgumentNullException("filename");
            }
        }
    }
}
