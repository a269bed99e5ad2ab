using System;
using System.Collections;


namespace Fenrovo.CompactFramework.Synchronization.Protocol.HiveSync
{
    using Fenrovo.CompactFramework.Synchronization.Core;
    using Fenrovo.CompactFramework.Synchronization.Core.Security;

    namespace Codecs
    {
        /// <summary>
        /// A read-only view of a decoded protocol element: its name, text and value, with links to
        /// its parent and children.
        /// </summary>
        public interface IElement
        {
            String Name { get; }
            String Text { get; }
            object Value { get; }

            IElement Parent { get; }
            ICollection Children { get; }

            /// <summary>
            /// Returns the child elements that have the given name.
            /// </summary>
            ICollection findChildren(string name);
            /// <summary>
            /// Returns the text of the child with the given name.
            /// </summary>
            string getChildText(string name);
        }
}

    /// <summary>
    /// Numeric alert codes exchanged with the server. Their values are part of the wire protocol
    /// and must not be renumbered.
    /// </summary>
    public enum AlertCode
    {
        /// <summary>
        /// Used to ask the user for permission to perform a synchronization or when 
        /// the number of modification to synchronize is exceeded
        /// </summary>
        DISPLAY = 100,

        /// <summary>
        /// The client sends only the client modifications, if any
        /// </summary>
        TWO_WAY = 200,

        /// <summary>
        /// The client sends any local modification, then receives all data from the server and replaces any local data
        /// </summary>
        SLOW = 201,

        ONE_WAY_FROM_CLIENT = 202,

        REFRESH_FROM_CLIENT = 203,

        ONE_WAY_FROM_SERVER = 204,

        REFRESH_FROM_SERVER = 205,

        /// <summary>
        /// Codes 206 to 210 are the server-initiated forms of the sync modes above.
        /// </summary>
        TWO_WAY_BY_SERVER = 206,

        ONE_WAY_FROM_CLIENT_BY_SERVER = 207,

        REFRESH_FROM_CLIENT_BY_SERVER = 208,

        ONE_WAY_FROM_SERVER_BY_SERVER = 209,

        REFRESH_FROM_SERVER_BY_SERVER = 210,

        /// <summary>
        /// Codes 221 to 224 control the message flow and do not select a sync mode.
        /// </summary>
        RESULT_ALERT = 221,

        NEXT_MESSAGE = 222,

        SUSPEND_MESSAGE = 223,

        EXEC_MESSAGE = 224
    }

    /// <summary>
    /// A byte flag set, so the server can request several actions at once. For example, INSTALL |
    /// SYNC = 0x11.
    /// </summary>
    [FlagsAttribute]
    public enum ReqClientAction : byte
    {
        /// <summary>
        /// Nessun comando specificato
        /// </summary>
        NONE = 0x0,
        /// <summary>
        /// Richiede di installare l'applicazione
        /// </summary>
        INSTALL = 0x1,
        /// <summary>
        /// Richiede di eliminare i dati
        /// </summary>
        DELETE = 0x2,
        /// <summary>
        /// Richiede di aggiornare l'applicazione
        /// </summary>
        UPDATE = 0x4,
        /// <summary>
        /// Richiede di inserire i dati
        /// </summary>
        INSERT = 0x8,
        /// <summary>
        /// Richiede di sincronizzare i dati
        /// </summary>
        SYNC = 0x10
    }
}
