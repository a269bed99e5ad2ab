/*
 * A Results response command built from items and optional Meta; unlike Put, it sets no minimum
 * item count.
 */
using System;

using Fenrovo.CompactFramework.Synchronization.Protocol.HiveSync.Codecs;
using Fenrovo.CompactFramework.Synchronization.Protocol.HiveSync.Error;
using IO = System.IO;
using SystemCollections = System.Collections;

namespace Fenrovo.CompactFramework.Synchronization.Protocol.HiveSync {
  /// <summary>
  ///  Implements the SyncML Results Command Element Type
  /// </summary>
  public sealed class ResultsCommand : ItemizedCommand, ResponseCommand {
    public const string COMMAND_NAME = "Results";

    public ResultsCommand(short cmdid, Meta m, SystemCollections.ArrayList items, bool bMoreData)
      : base(cmdid,m,items,bMoreData)
    {
    }

    /// <summary>
    /// The id is read with extractCommandRef, not extractCommandId, and extractItems is passed
    /// false, whereas Put passes true.
    /// </summary>
    public ResultsCommand(DOMOperationBase helper, IElement eResults)
      : this(
      Util.extractCommandRef(helper, eResults, true),
      Util.extractMeta(helper, eResults, false),
      Util.extractItems(helper, eResults, false),
      Util.extractMoreData(helper, eResults, false))
    {
    }

    public override string Name {
      get { return COMMAND_NAME; }
    }
  }
}
