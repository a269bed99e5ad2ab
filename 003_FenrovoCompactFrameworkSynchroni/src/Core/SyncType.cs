namespace Fenrovo.CompactFramework.Synchronization.Core
{
    using System;

    /// <summary>
    /// A byte flag set. The direction bits (0x1, 0x2) are separate from the refresh bits (0x10,
    /// 0x20).
    /// </summary>
    [FlagsAttribute]
    public enum SyncType : byte
    {
        NONE = 0,

        /// <summary>
        /// Client change data on its copy of the database and sends changes to the server 
        /// in a one-way update.
        /// </summary>
        /// <remarks> 
        /// [CLIENT=001] XX1 
        /// </remarks>
        ONE_WAY_FROM_CLIENT = 0x1, // Client -> Server

        /// <summary>
        /// The server changes data on its database and sends changes to the client 
        /// in a one-way update.
        /// </summary>
        /// <remarks> 
        /// [SERVER=010] X1X
        /// </remarks>
        ONE_WAY_FROM_SERVER = 0x2, // Server -> Client

        /// <summary>
        /// A two-way sync changes and sends changes both from the client and server.
        /// </summary>
        /// <remarks> 
        /// [SS=011]
        /// </remarks>
        TWO_WAY = ONE_WAY_FROM_SERVER + ONE_WAY_FROM_CLIENT, // Two-Way

        /// <summary>
        /// A refresh sync deletes all data on the server that match the filter 
        /// and then sends all data from the client to the server.
        /// </summary>
        /// <remarks> 
        /// [CLIENT=10000, SERVER=001X]
        /// </remarks>
        REFRESH_FROM_CLIENT = 0x10,

        /// <summary>
        /// A refresh sync deletes all data on the client that match the filter 
        /// and then sends all data from the server to the client.
        /// </summary>
        /// <remarks> 
        /// [CLIENT=100000, SERVER=001X]
        /// </remarks>
        REFRESH_FROM_SERVER = 0x20,

        /// <summary>
        /// A slow sync is a two-way sync that is used to fully compare all records on 
        /// the client and server to ensure all changes have been properly synchronized.
        /// </summary>
        /// <remarks> 
        /// [CLIENT=11xxx
        /// </remarks>
        SLOW = 0x30, // Slow

        /// <summary>
        /// Sets every direction and refresh bit: 0x01 | 0x02 | 0x10 | 0x20 = 0x33. FILE_SYNC (0x80)
        /// is not part of it.
        /// </summary>
        ANY = 0x33,

        /// <summary>
        /// 0x20 + 0x02 = 0x22, the server-side refresh and one-way bits.
        /// </summary>
        SERVER = REFRESH_FROM_SERVER + ONE_WAY_FROM_SERVER, // server slow, fast

        /// <summary>
        /// 0x10 + 0x01 = 0x11, the client-side refresh and one-way bits.
        /// </summary>
        CLIENT = REFRESH_FROM_CLIENT + ONE_WAY_FROM_CLIENT, // client slow, fast

        /// <summary>
        /// The application's file synchronization mode.
        /// </summary>
        /// <remarks>
        /// This mode is unrelated to the other, and its value effectively overloads <see cref="SyncType.REFRESH_FROM_SERVER"/>
        /// (hence its usage during the initial synchronization is regulated by this rule), shall be considered as mode flag.
        /// This means that it shall sent only together the other sync mode (eg. <see cref="SyncType.ONE_WAY_FROM_CLIENT"/>).
        /// </remarks>
        FILE_SYNC = 0x80
    }
}
