/*
 * A Status response that carries a referenced command id, a numeric status code and an optional
 * description, written as RefID, Code and Desc children of a Status element.
 */
using Fenrovo.CompactFramework.Synchronization.Core;
using Fenrovo.CompactFramework.Synchronization.Protocol.HiveSync.Codecs;
using Fenrovo.CompactFramework.Synchronization.Protocol.HiveSync.Error;


namespace Fenrovo.CompactFramework.Synchronization.Protocol.HiveSync {
  /// <summary>
  /// Implements the SyncML Status Command element type
  /// </summary>
  public sealed class StatusCommand : AbstractCommand, ResponseCommand  {
    public const string COMMAND_NAME="Status";

    public StatusCommand(short cmdid, int status, string strDesc)
      :base(cmdid)
    {
      m_strDesc=strDesc;
      m_iStatus=status;
    }

    /// <summary>
    /// The id handed to the base comes from the element's command reference, which is why ToStream
    /// writes m_cmdid back out as RefID.
    /// </summary>
    public StatusCommand(DOMOperationBase helper, IElement eStatus)
        : this(
        Util.extractCommandRef(helper, eStatus, true),
        Util.extractStatusCode(helper, eStatus, true),
        Util.extractStatusDesc(helper, eStatus, false))
    {
    }

    public override string Name { 
      get { return COMMAND_NAME; }
    }

    public override void ToStream(DOMOperationBase helper, System.IO.Stream stream)
    {
      // elementRepresentation is called with 0 before the children and with 1 after them.
      helper.elementRepresentation(stream,Name,0);
      new NamedValue("RefID",m_cmdid).ToStream(helper, stream);
      new NamedValue("Code", m_iStatus).ToStream(helper, stream);
      // Desc is written even when the stored description is null.
      new NamedValue("Desc",m_strDesc).ToStream(helper, stream);
      helper.elementRepresentation(stream, Name, 1);
    }

    public int   Status {
      get { return m_iStatus; }
      set { m_iStatus=value; }
    }

    public string Description {
      // Maps a missing description to an empty string, so callers need not test for null.
      get { return m_strDesc == null ? "" : m_strDesc; }
    }

    private readonly string m_strDesc;
    private int m_iStatus;
  }
}
