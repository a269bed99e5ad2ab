/*
 * Wraps the protocol version string that is written as the ProtoVer element; the value is fixed at
 * construction.
 */
using Fenrovo.CompactFramework.Synchronization.Core;
using Fenrovo.CompactFramework.Synchronization.Protocol.HiveSync.Codecs;
using Fenrovo.CompactFramework.Synchronization.Protocol.HiveSync.Error;


namespace Fenrovo.CompactFramework.Synchronization.Protocol.HiveSync {
  public class ProtocolVersion : IMessageElement {
    /// <summary>
    /// Null and empty strings both throw RepresentationException, so Value is never null or empty.
    /// </summary>
    public ProtocolVersion(string strValue)
    {
      if (strValue==null) {
        throw new RepresentationException("strValue parameter is null");
      }
      if (strValue.Length==0) {
        throw new RepresentationException("strValue parameter length is zero");
      }
      m_strValue=strValue;
    }

    public string Value {
      get { return m_strValue; }
    }

    public void ToStream(DOMOperationBase helper, System.IO.Stream stream) {
      helper.toStream("ProtoVer", m_strValue, stream);
    }

    private readonly string m_strValue;

  }
}
