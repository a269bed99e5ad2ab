/*
 * Objects that write and read themselves with Newtonsoft.Json text writers and readers.
 */
using Newtonsoft.Json;

namespace Fenrovo.CompactFramework.Serialization {

    public interface IJsonSerializable {

        void WriteJson(JsonTextWriter writer);
        void ReadJson(JsonTextReader reader);

    }

}
