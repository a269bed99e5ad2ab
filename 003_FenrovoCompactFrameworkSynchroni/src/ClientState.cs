/*
 * Lists the client's synchronization phases as fixed integers; UPDATE, SYNC, INSTALL and EXEC each
 * have a matching RETRY value.
 */
using Fenrovo.CompactFramework.Synchronization.Properties;

namespace Fenrovo.CompactFramework.Synchronization
{
    public enum ClientState
    {
        NONE = 0,
        INIT = 1,
        UPDATE = 2,
        UPDATE_RETRY = 3,
        SYNC = 4,
        SYNC_RETRY = 5,
        INSTALL = 6,
        INSTALL_DATA = 7,
        INSTALL_RETRY = 8,
        DONE = 9,
        EXEC = 10,
        EXEC_RETRY = 11
    }
}
