/*
 * Owns one player session. The constructor registers listeners and opens the player database,
 * first copying bundled default data to the path if no file exists there. Start, run as a
 * coroutine, creates the system manager, waits for the global data stage and then the user data
 * stage, updates room state, and calls the StartMiddle and StartEnd hooks before setting
 * LoadComplete. ShutDown releases listeners, the database, managers and the UI, then broadcasts
 * null references. Subclasses customize the session through the virtual listener, start and save
 * hooks.
 */
using Sugar.AbstractObjects;
using Sugar.Common;
using Sugar.Data;
using Sugar.WorldObjects.BuildMode;
using System;
using System.Collections;
using UnityEngine;

namespace Sugar.Services.Player
{
    public class GameSession
    {
        protected bool shutdown;

        public bool LoadComplete { get; protected set; }
        protected PlayerDatabaseConnection databaseConnection;

        protected Global globalData;
        protected SystemManager systemManager;

        /// <summary>
        /// CreateListeners runs before the database opens, and because this base constructor calls
        /// it, an override runs before the derived constructor's body.
        /// </summary>
        public GameSession(string userDataPath)
        {
            CreateListeners();
            
            databaseConnection = GetDatabaseConnection(userDataPath);
        }

        protected virtual void CreateListeners()
        {
            
        }

        protected virtual void RemoveListeners()
        {
            
        }

        protected PlayerDatabaseConnection GetDatabaseConnection(string userDataPath)
        {
            // Use default user data when no user data file exists.
            if (!System.IO.File.Exists(userDataPath))
            {
                // Seeds a missing file from the bundled default asset before the connection opens
                // it.
                TextAsset userData = Resources.Load<TextAsset>("DefaultData/default");
                Utility.WriteAllBytes(userDataPath, userData.bytes);
            }

            PlayerDatabaseConnection databaseConnection = new PlayerDatabaseConnection(userDataPath);
            return databaseConnection;
        }
        
        /// <summary>
        /// Starts the session by loading global and user data.
        /// </summary>
        public IEnumerator Start(Repositories repositories)
        {
            CreateSystemManager(repositories);

            // The user data stage begins only after the global data stage's Wait has finished,
            // since the coroutine resumes one yield at a time.
            yield return MessageLock.Wait(LoadGlobalData, MessageType.Player, PlayerMessage.LoadGlobalDataComplete);
            yield return MessageLock.Wait(LoadUserData, MessageType.Player, PlayerMessage.LoadUserDataComplete);

            RenderRooms();

            Application.SystemServices.GlobalData.WallStateChangeCommand.Execute();
            
            StartMiddle();

            StartEnd();

            // Set last, so it stays false if the coroutine is stopped or throws partway through.
            LoadComplete = true;
        }

        void LoadGlobalData()
        {
            globalData = new Global();
            // The new Global is broadcast before LoadGlobalData is posted, so listeners already
            // hold it when that message arrives.
            Messages.Post(MessageType.Player, PlayerMessage.GlobalDataUpdated, globalData);
            Messages.Post(MessageType.Player, PlayerMessage.LoadGlobalData);
        }

        void LoadUserData()
        {
            Messages.Post(MessageType.Player, PlayerMessage.LoadUserData);
        }

        protected virtual void StartMiddle()
        { }

        protected virtual void StartEnd()
        { }

        void CreateSystemManager(Repositories repositories)
        {
            systemManager = new SystemManager(repositories);
            Messages.Post(MessageType.Player, PlayerMessage.SystemManagerUpdated, systemManager);
        }

        /// <summary>
        /// After loading user data, update collinearity of rooms to setup correct room states.
        /// </summary>
        void RenderRooms()
        {
            BuildModeManager buildModeManager = systemManager.BuildModeManager;
            buildModeManager.UpdateCollinearity();
        }

        #region Save File Service

        public int GenerateId()
        {
            int id = databaseConnection.GenerateId();
            return id;
        }

        public void SetLastSavedId()
        {
            databaseConnection.SetLastSavedId();
        }

        public int GetLastSavedId()
        {
            int id = databaseConnection.LastSavedId;
            return id; 
        }

        public SQLiteConnection GetSQLiteConnection()
        {
            return databaseConnection.SQLiteConnection;
        }

        public byte[] GetDatabaseBytes()
        {
            return databaseConnection.GetDatabaseBytes();
        }

        public virtual void Save(bool stopTimers) { }

        /// <summary>
        /// Closes the connection only when the given path equals this session's database path; any
        /// other path is ignored.
        /// </summary>
        public void CloseDatabase(string databasePath)
        {
            if (string.Equals(databasePath, databaseConnection.DatabasePath))
            {
                databaseConnection.CloseConnection();
            }
        }

        #endregion

        public virtual void ShutDown()
        {
            shutdown = true;

            RemoveListeners();

            // Each resource is set to null after closing, so a repeated ShutDown skips it;
            // listener removal and the UI close still run again.
            if (databaseConnection != null)
            {
                databaseConnection.CloseConnection();
                databaseConnection = null;
            }

            if (systemManager != null)
            {
                if (systemManager.TutorialManager != null)
                {
                    // The tutorial is stopped before the system manager that holds it is closed.
                    systemManager.TutorialManager.Stop();
                }
                systemManager.Close();
                systemManager = null;
            }

            if (globalData != null)
            {
                globalData.Close();
                globalData = null;
            }

            Application.SystemServices.SceneResources.UIManager.Close();

            // Broadcasting nulls tells holders of the manager and the global data to drop them;
            // the casts give each null a type for the call.
            Messages.Post(MessageType.Player, PlayerMessage.SystemManagerUpdated, (SystemManager)null);
            Messages.Post(MessageType.Player, PlayerMessage.GlobalDataUpdated, (Global)null);
        }
    }
}
