/*
 * Wraps one SQLite-net connection to a player database file, opened read-write without the create
 * flag, so the file must already exist. Construction opens the connection, brings every table
 * schema up to date inside one transaction, and only then builds the id generator on the open
 * connection. The id queries open the connection just for the call when it is closed, then close
 * it again. The snapshot methods commit, close, read the file, and then restore the open
 * connection and any transaction. The connectionWasOpen field carries the open state from the
 * start to the end of each of these calls.
 */
using SQLite;
using System.IO;
using Sugar.AbstractObjects;
using Sugar.WorldObjects.Camps;
using Sugar.WorldObjects.Floors;
using Sugar.WorldObjects.Items.Specialty;
using Sugar.WorldObjects.Plots;
using Sugar.Tasks;
using Sugar.Quests;
using Sugar.WorldObjects.Walls;
using Sugar.WorldObjects.Worlds;
using Sugar.AbstractObjects.Storages;
using Sugar.WorldObjects.Spaces;
using Sugar.AbstractObjects.Levels;

namespace Sugar.Data
{
    public class PlayerDatabaseConnection : IPlayerDatabaseConnection
    {
        public SQLiteConnection SQLiteConnection { get; protected set; }
        public string DatabasePath { get; protected set; }
        /// <summary>
        /// Set only by SetLastSavedId and stays 0 until that is first called.
        /// </summary>
        public int LastSavedId { get; protected set; }
        
        protected IdGenerator IdGenerator;
    
        /// <summary>
        /// The helpers and both snapshot methods share this one remembered state, so a nested call
        /// would overwrite the outer call's value.
        /// </summary>
        private bool connectionWasOpen;

        public bool ConnectionOpen { get; protected set; }
        /// <summary>
        /// Reports false while the connection is closed, because CloseConnection sets
        /// SQLiteConnection to null.
        /// </summary>
        public bool TransactionInProgress
        {
            get
            {
                if (SQLiteConnection == null)
                {
                    return false;    
                }
                else
                {
                    return SQLiteConnection.IsInTransaction;
                }
            }
        }
        
        public PlayerDatabaseConnection( string databasePath )
        {
            DatabasePath = databasePath;

            OpenConnection();
            UpdateTableStructure();

            IdGenerator = new IdGenerator( SQLiteConnection );
        }
        
        public void OpenConnection()
        {
            if( !ConnectionOpen )
            {   
                // The final true argument makes SQLite-net store DateTime values as ticks, so date
                // columns already saved depend on this setting.
                SQLiteConnection = new SQLiteConnection( DatabasePath, SQLite.SQLiteOpenFlags.ReadWrite, true );
                ConnectionOpen = true;
            }
        }
        
        public void CloseConnection()
        {
            if( ConnectionOpen )
            {
                SQLiteConnection.Close();
                // Clearing the reference makes TransactionInProgress report false and makes
                // OpenConnection build a new connection next time.
                SQLiteConnection = null;
                ConnectionOpen = false;    
            }
            
        }

        public void BeginTransaction()
        {
            if( !ConnectionOpen )
            {
                OpenConnection();
            }
            // Reopens first when needed, so a transaction can start even after the connection was
            // closed.
            SQLiteConnection.BeginTransaction();
        }

        public void EndTransaction()
        {
            SQLiteConnection.Commit();
        }
        
        public int GenerateId()
        {
            // Remembers the prior state so TemporaryClose only closes a connection that this call
            // opened itself.
            TemporaryOpen();
            int id = IdGenerator.GenerateId( SQLiteConnection );
            TemporaryClose();
            
            return id;
        }
        
        public int CurrentId()
        {
            TemporaryOpen();
            int id = IdGenerator.CurrentId( SQLiteConnection );
            TemporaryClose();
            
            return id;
        }
        
        public void SetLastSavedId()
        {
            LastSavedId = CurrentId();
        }
        
        private void TemporaryOpen()
        {
            connectionWasOpen = ConnectionOpen;
            
            if( !ConnectionOpen )
            {
                OpenConnection();
            }
        }
        
        private void TemporaryClose()
        {
            if( !connectionWasOpen )
            {
                CloseConnection();
            }
        }
        
        public byte[] GetDatabaseBytes()
        {
            connectionWasOpen = ConnectionOpen;
            bool wasTransactioning = TransactionInProgress ;
            // Committing before closing writes any pending transaction work into the file, so the
            // snapshot includes it. That work stays committed even if the caller later rolls back
            // the restarted transaction.
            if( ConnectionOpen )
            {
                EndTransaction();
                CloseConnection();
            }
                
            byte [] databaseBytes = File.ReadAllBytes( DatabasePath );
            
            if( connectionWasOpen )
            {
                OpenConnection();
                if( wasTransactioning )
                {
                    // Only the transaction is restarted: an open connection with a transaction is
                    // committed, closed, read, reopened, and given a new transaction.
                    BeginTransaction();
                }
            }
            
            return databaseBytes;
        }
        
        public FileStream GetDatabaseStream()
        {
            connectionWasOpen = ConnectionOpen;
            bool wasTransactioning = TransactionInProgress;
            
            if( ConnectionOpen )
            {
                EndTransaction();
                CloseConnection();
            }
                
            // FileShare.ReadWrite lets the reopened SQLite connection use the file while the
            // stream is held; the caller owns the returned stream and must dispose it.
            FileStream fileStream = File.Open( DatabasePath, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite );
            if( connectionWasOpen )
            {
                OpenConnection();
                if( wasTransactioning )
                {
                    BeginTransaction();
                }
            }
            
            return fileStream;
        }
        
        protected void UpdateTableStructure()
        {
            // SQLite-net CreateTable creates a missing table or adds missing columns to an
            // existing one, so older player files are upgraded too. The transaction commits all
            // the schema changes together.
            BeginTransaction();
            
            SQLiteConnection.CreateTable<Bank>();
            SQLiteConnection.CreateTable<CameraRuntime>();
            SQLiteConnection.CreateTable<CampRuntime>();
            SQLiteConnection.CreateTable<CofferRuntime>();
            SQLiteConnection.CreateTable<FloorRuntime>();
            SQLiteConnection.CreateTable<GlobalData>();
            SQLiteConnection.CreateTable<IdGeneration>();
            SQLiteConnection.CreateTable<ItemRuntime>();
            SQLiteConnection.CreateTable<LevelRuntime>();
            SQLiteConnection.CreateTable<NpcRuntime>();
            SQLiteConnection.CreateTable<PlotRuntime>();
            SQLiteConnection.CreateTable<QuestRuntime>();
            SQLiteConnection.CreateTable<ShapeRuntime>();
            SQLiteConnection.CreateTable<SpaceRuntime>();
            SQLiteConnection.CreateTable<SpecialtyItemRuntime>();
            SQLiteConnection.CreateTable<StorageRuntime>();
            SQLiteConnection.CreateTable<TaskRuntime>();
            SQLiteConnection.CreateTable<TerrainRuntime>();
            SQLiteConnection.CreateTable<TextureItemRuntime>();
            SQLiteConnection.CreateTable<TreeRuntime>();
            SQLiteConnection.CreateTable<WallRuntime>();
            SQLiteConnection.CreateTable<WorldRuntime>();
            
            EndTransaction();
            
        }
    }
}
