/*
 * A Sync request command holding a command id and an optional Meta, written as a Sync element with
 * CmdID first and then the Meta if present.
 */
using Fenrovo.CompactFramework.Synchronization.Protocol.HiveSync.Codecs;
using Fenrovo.CompactFramework.Synchronization.Protocol.HiveSync.Error;

namespace Fenrovo.CompactFramework.Synchronization.Protocol.HiveSync {
  public class SyncCommand : AbstractCommand, RequestCommand {
    public const string COMMAND_NAME="Sync";

    public SyncCommand (short cmdid, Meta m):
      base(cmdid)
    {
      m_meta=m;
    }

    public SyncCommand(DOMOperationBase helper, IElement eSync)
      : this(Util.extractCommandId(helper, eSync, true), 
	     Util.extractMeta(helper,eSync, false))
    {
    }

    public Meta Meta {
      get { return m_meta; }
    }

    public override string Name { 
      get { return COMMAND_NAME; }
    }

    public override void ToStream(DOMOperationBase helper, System.IO.Stream stream) {
      // elementRepresentation is called with 0 before the children and 1 after them, which frames
      // CmdID and Meta inside the Sync element.
      helper.elementRepresentation(stream,Name,0);
      new NamedValue("CmdID", m_cmdid).ToStream(helper, stream);
      // A null Meta is allowed, and the Sync element then holds only CmdID.
      if (m_meta!=null) {
        m_meta.ToStream(helper, stream);
      }
      helper.elementRepresentation(stream,Name,1);
    }

    private readonly Meta m_meta;
  }
}
