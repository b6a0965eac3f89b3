/*
 * Wraps the player's SQLite database: open and close it, and expose its path and raw connection.
 * Work runs between BeginTransaction and EndTransaction, and TransactionInProgress reports whether
 * one is open. Ids come from GenerateId and CurrentId, the last saved id is recorded by
 * SetLastSavedId, and the whole database is returned as bytes.
 */
using UnityEngine;
using System.Security.Cryptography;
using Newtonsoft.Json;
using Sugar.Services.CloudMine;
using Sugar.AbstractObjects.Timers;
using Sugar.Packages;
using Sugar.Tasks;
using Sugar.Quests;
using Sugar.WorldObjects;
using Sugar.Common;
using Sugar.Service;
using Sugar.Services.DeviceCache;
using Sugar.Services.Player;

namespace Sugar.Data
{
    public interface IPlayerDatabaseConnection
    {
        bool ConnectionOpen { get; }
        string DatabasePath { get; }
        int LastSavedId { get; }
        SQLiteConnection SQLiteConnection { get; }
        bool TransactionInProgress { get; }
        void BeginTransaction();
        void CloseConnection();
        void EndTransaction();
        void OpenConnection();
        int GenerateId();
        int CurrentId();
        void SetLastSavedId();
        byte[] GetDatabaseBytes();
    }

}
