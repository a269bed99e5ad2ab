/*
 * Synchronizes data or sends the database, reports through a notifier and returns a bool.
 */
namespace Fenrovo.CompactFramework.Synchronization {
    public interface INexusService {

        bool SynchronizeData(NexusConfiguration configuration, INexusNotifier notifier, string syncOperation = null);

        bool SendDatabase(NexusConfiguration configuration, INexusNotifier notifier, bool isBackupFile);

    }
}
