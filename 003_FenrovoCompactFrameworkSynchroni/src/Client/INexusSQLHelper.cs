/*
 * Declares the local-database contract the synchronization client works through: checking,
 * listing, creating, emptying and dropping tables, exchanging table rows as ArrayList results, and
 * exposing sync timestamps, the last server GUID and database status flags.
 */
namespace Fenrovo.CompactFramework.Synchronization.Client
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using ICSharpCode.SharpZipLib.Zip;
    using Fenrovo.CompactFramework.Synchronization.Core;

    /// <summary>
    /// Extends IDisposable, so whoever creates an implementation owns it and should dispose it
    /// after use.
    /// </summary>
    public interface INexusSQLHelper : IDisposable
    {
        #region methods
        bool ExistsTable(string tableName);
        List<string> GetTables();
        /// <summary>
        /// Column layout comes from protocol item descriptions, the same Item array type that
        /// PutData takes.
        /// </summary>
        void CreateTableStructure(string tableName, Protocol.HiveSync.Item[] items);
        void DeleteAllRecords(string tableName);
        void DeleteTable(string stringValue);
        void MarkComplete(string serverGUID, int errorCode);
        void InitializeSyncronization(NexusConfiguration config, string syncCommand);
        void InitializeDatabase();
        ArrayList GetData(string tableName, bool fastSync);
        ArrayList PutData(string tableName, Protocol.HiveSync.Item[] items);
        ArrayList GetMappings(string tableName, string fieldGUID);
        void RollbackTable(string tableName);
        int ResetDirty(string tableName);
        #endregion

        #region properties
        DateTime NextSync { get; }
        DateTime LastSync { get; }
        string LastServerGUID { get; }
        bool IsNewDatabase { get; }
        bool IsDbUpdate { get; }
        #endregion
    }
}
