/*
 * Generic storage for IEntity types, which need a parameterless constructor so the implementation
 * can create instances. Entities are looked up by id, listed with FindAll or Load, and saved or
 * deleted one at a time or as a list. They can also be deleted by id alone. AlterTable takes a
 * column name and a database type string.
 */
using System.Collections.Generic;

namespace Sugar
{
    public interface IGameDataManager
    {
        TEntity Find<TEntity>(int id) where TEntity : IEntity, new();
        TEntity Get<TEntity>(int id) where TEntity : IEntity, new();
        void Save<TEntity>(TEntity entity) where TEntity : IEntity, new();
        void Delete<TEntity>(TEntity entity) where TEntity : IEntity, new();
        void Save<TEntity>(List<TEntity> entities) where TEntity : IEntity, new();
        void Delete<TEntity>(List<TEntity> entities) where TEntity : IEntity, new();
        void Delete<TEntity>(int id) where TEntity : IEntity, new();
        IEnumerable<TEntity> FindAll<TEntity>() where TEntity : IEntity, new();
        IEnumerable<TEntity> Load<TEntity>() where TEntity : IEntity, new();
        void AlterTable<TEntity>(string columnName, string dbType) where TEntity : IEntity, new();
    }
}
