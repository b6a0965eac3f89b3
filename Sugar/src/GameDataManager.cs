using System;
using System.Collections.Generic;
using System.Linq;

namespace Sugar
{
    /// <summary>
    /// Reads and writes the game's rows in the play session's SQLite save, one table per row type. The connection is
    /// asked for on every call, since the session may close, reopen or replace it.
    /// </summary>
    public class GameDataManager : IGameDataManager
    {
        private readonly Func<SQLiteConnection> connection;

        public GameDataManager() : this(() => Application.SystemServices.PlayerService.GetSQLiteConnection())
        {
        }

        public GameDataManager(Func<SQLiteConnection> connection)
        {
            this.connection = connection;
        }

        /// <summary>
        /// Looks the row up by its mapped primary key; default when there is none.
        /// </summary>
        public TEntity Find<TEntity>(int id) where TEntity : IEntity, new()
        {
            return connection().Find<TEntity>(id);
        }

        /// <summary>
        /// Looks the row up by its Id column; default when there is none.
        /// </summary>
        public TEntity Get<TEntity>(int id) where TEntity : IEntity, new()
        {
            SQLiteConnection db = connection();
            string sql = string.Format("SELECT * FROM \"{0}\" WHERE \"Id\" = ?", db.GetMapping<TEntity>().TableName);
            return db.Query<TEntity>(sql, id).FirstOrDefault();
        }

        /// <summary>
        /// Updates the row with the entity's Id, or inserts it when there is none yet.
        /// </summary>
        public void Save<TEntity>(TEntity entity) where TEntity : IEntity, new()
        {
            SQLiteConnection db = connection();
            if (db.Update(entity, typeof(TEntity)) == 0)
            {
                db.Insert(entity, typeof(TEntity));
            }
        }

        public void Save<TEntity>(List<TEntity> entities) where TEntity : IEntity, new()
        {
            connection().RunInTransaction(() => entities.ForEach(e => Save(e)));
        }

        public void Delete<TEntity>(TEntity entity) where TEntity : IEntity, new()
        {
            Delete<TEntity>(entity.Id);
        }

        public void Delete<TEntity>(List<TEntity> entities) where TEntity : IEntity, new()
        {
            connection().RunInTransaction(() => entities.ForEach(e => Delete<TEntity>(e.Id)));
        }

        public void Delete<TEntity>(int id) where TEntity : IEntity, new()
        {
            connection().Delete<TEntity>(id);
        }

        /// <summary>
        /// Every stored row of the type, in Id order (the Id is the table's row id).
        /// </summary>
        public IEnumerable<TEntity> FindAll<TEntity>() where TEntity : IEntity, new()
        {
            return connection().Table<TEntity>().ToList();
        }

        /// <summary>
        /// The rows a manager rebuilds its controllers from: every stored row of the type.
        /// </summary>
        public IEnumerable<TEntity> Load<TEntity>() where TEntity : IEntity, new()
        {
            return FindAll<TEntity>();
        }

        /// <summary>
        /// Adds a column that an older save lacks; a column already there is left alone.
        /// </summary>
        public void AlterTable<TEntity>(string columnName, string dbType) where TEntity : IEntity, new()
        {
            SQLiteConnection db = connection();
            string table = db.GetMapping<TEntity>().TableName;
            if (!db.GetTableInfo(table).Any(c => string.Equals(c.Name, columnName, StringComparison.OrdinalIgnoreCase)))
            {
                db.Execute(string.Format("ALTER TABLE \"{0}\" ADD COLUMN \"{1}\" {2}", table, columnName.Replace("\"", "\"\""), dbType));
            }
        }
    }
}
