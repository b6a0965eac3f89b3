/*
 * Fetches another player's castle through the cloud service and turns the reply into a local
 * database file for a visit. Download sends the snippet request, and the listeners registered in
 * the constructor receive the reply on the message bus. A successful reply is Base64-decoded,
 * decompressed and written to a fixed path, and a Visit message then reports the result. The
 * listeners stay registered until ShutDown is called.
 */
using Sugar.Common;
using Sugar.Services.CloudMine;
using Sugar.Services.CloudMine.Transport;
using Sugar.Services.Player;
using System.Collections.Generic;
using System.IO;
using File = System.IO.File;

namespace Sugar.Services.Visit.Downloader
{
    /// <summary>
    /// Base for castle downloads; subclasses set the snippet name and its parameters before
    /// Download is called.
    /// </summary>
    public class VisitDownloader
    {
        /// <summary>
        /// Passed unchanged to DownloadCastle, so a subclass must set both before calling Download.
        /// </summary>
        protected string snippet;
        protected Dictionary<string, string> parameters;
        
        /// <summary>
        /// Set by ShutDown, and checked by DownloadCastleComplete so that late replies are ignored.
        /// </summary>
        private bool shutdown;

        /// <summary>
        /// Protected, so only subclasses create instances, and each instance listens from creation
        /// until ShutDown.
        /// </summary>
        protected VisitDownloader()
        {
            CreateListeners();
        }

        void CreateListeners()
        {
            Messages.Listen<RandomUser>(MessageType.CloudMine, CloudMineMessage.DownloadCastleComplete, DownloadCastleComplete);
            Messages.Listen(MessageType.CloudMine, CloudMineMessage.DownloadCastleFailed, DownloadCastleFailed);
        }

        void RemoveListeners()
        {
            Messages.Remove<RandomUser>(MessageType.CloudMine, CloudMineMessage.DownloadCastleComplete, DownloadCastleComplete);
            Messages.Remove(MessageType.CloudMine, CloudMineMessage.DownloadCastleFailed, DownloadCastleFailed);
        }

        /// <summary>
        /// Returns at once; the outcome arrives later through DownloadCastleComplete or
        /// DownloadCastleFailed.
        /// </summary>
        public void Download()
        {
            Application.SystemServices.CloudMineService.DownloadCastle(snippet, parameters);
        }

        /// <summary>
        /// Results that arrive after ShutDown are ignored. Every download that arrives earlier
        /// posts exactly one of DownloadComplete or DownloadFailed.
        /// </summary>
        void DownloadCastleComplete(RandomUser result)
        {
            if (!shutdown)
            {
                bool success = true;
                string visitingCastlePath = GetVisitingCastlePath();

                // Decompress and write castle to file
                byte[] compressedByteArray;
                try
                {
                    // Invalid Base64 throws here, and the catch turns it into null, so it takes
                    // the same failure branch as missing bytes.
                    compressedByteArray = System.Convert.FromBase64String(result.Data);
                }
                catch(System.Exception)
                {
                    compressedByteArray = null;
                }
                // An empty Data string decodes to a zero-length array, so it is rejected here as
                // well.
                if (compressedByteArray != null && compressedByteArray.Length > 0)
                {
                    // Any open connection to this file is closed first, so that File.Create can
                    // overwrite it.
                    Messages.Post(MessageType.Player, PlayerMessage.CloseDatabaseRequested, visitingCastlePath);

                    try
                    {
                        // File.Create truncates the old castle first. An exception from
                        // Utility.Decompress is caught by the same handler after that truncation.
                        using (FileStream fileStream = File.Create(visitingCastlePath))
                        {
                            byte[] decompressedByteArray = Utility.Decompress(compressedByteArray);
                            fileStream.Write(decompressedByteArray, 0, decompressedByteArray.Length);
                        }   
                    }
                    catch(System.Exception)
                    {
                        success = false;
                        Application.LogError("Failure", "DownloadCastleComplete", "Failed writing visiting castle.");
                    }                                
                }
                else
                {
                    success = false;
                    Application.LogError("Failure", "DownloadCastleComplete", "Visiting castle bytes null or empty.");
                }

                if (success)
                {
                    // The alias and id come from the reply, and the path is where the database was
                    // just written.
                    VisitData visitData = new VisitData()
                    {
                        UserAlias = result.Name,
                        UserId = result.UserId,
                        DatabasePath = visitingCastlePath
                    };

                    // User is Visiting
                    Messages.Post(MessageType.Visit, VisitMessage.DownloadComplete, visitData);
                }
                else
                {
                    // User failed to visit
                    Messages.Post(MessageType.Visit, VisitMessage.DownloadFailed);
                }
            }
        }

        /// <summary>
        /// Has no shutdown check. It is reached only while the listeners are registered, and
        /// ShutDown removes them.
        /// </summary>
        void DownloadCastleFailed()
        {
            // User failed to visit
            Messages.Post(MessageType.Visit, VisitMessage.DownloadFailed);
            Application.LogError("Failure", "DownloadCastleFailed", "Failed to download castle when visiting");
        }
        
        /// <summary>
        /// Every visit uses the same file, so each download replaces the previous castle.
        /// </summary>
        static string GetVisitingCastlePath()
        {
            string visitingCastlePath = Path.Combine(Common.PathUtility.GetVisitedDatabaseFolder(), "VisitingCastle.db");

            return visitingCastlePath;
        }

        public void ShutDown()
        {
            // The flag is set before the listeners are removed.
            shutdown = true;

            RemoveListeners();
        }
    }
}
