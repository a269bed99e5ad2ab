/*
 * Key-value dictionary of extra fields; formatters print each pair as "key: value".
 */
using System.Collections.Generic;

namespace Fenrovo.CompactFramework.Logging
{
    public class LogData : Dictionary<string, object>
    {
        public LogData()
        {
        }

        public LogData(IDictionary<string, object> values) : base(values)
        {
        }
    }
}
