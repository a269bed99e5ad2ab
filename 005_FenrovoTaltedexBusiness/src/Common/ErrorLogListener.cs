/*
 * Points the base error-log listener at errorlog.txt inside the folder from
 * LocalSettings.GetDataFolder().
 */
using System.IO;
using Fenrovo.CompactFramework.Logging;

namespace Fenrovo.Taltedex.Business.Common
{
    public class ErrorLogListener : BaseErrorLogListener
    {
        public ErrorLogListener()
            : base(Path.Combine(LocalSettings.GetDataFolder(), "errorlog.txt"))
        {
        }
    }
}
