/*
 * Progress, status, error and log callbacks. Progress reports a step now out of total, for example
 * 3 of 10.
 */
namespace Fenrovo.CompactFramework.Synchronization {
    public interface INexusNotifier {

        void NotifyProgress(string message, int now, int total);
        void NotifyStatus(string info);

        void NotifyError(string error, System.Exception exception);

        void LogMessage(string message, bool logInErrorFile);

    }
}
