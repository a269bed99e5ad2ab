/*
 * A Put request command that carries items and optional Meta, built either from values or from a
 * parsed element, with no ToStream of its own.
 */
using System;

using Fenrovo.CompactFramework.Synchronization.Protocol.HiveSync.Codecs;
using Fenrovo.CompactFramework.Synchronization.Protocol.HiveSync.Error;
using IO = System.IO;
using SystemCollections = System.Collections;

namespace Fenrovo.CompactFramework.Synchronization.Protocol.HiveSync {
  /// <summary>
  /// Implements the SyncML Put Command element type
  /// </summary>
  public sealed class PutCommand : ItemizedCommand, RequestCommand {
    public const string COMMAND_NAME = "Put";

    public PutCommand(short cmdid, Meta m, SystemCollections.ArrayList items, bool bMoreData)
      : base(cmdid,m,items,bMoreData)
    {
      // m_items comes from the base constructor, so the at-least-one-item rule is checked after
      // it; an empty list throws ArgumentException.
      if (m_items.Length<1)
        throw new ArgumentException("Item[] array: length is less than 1");
    }

    /// <summary>
    /// The extractors for the command id and the items are passed true, and those for Meta and
    /// MoreData are passed false.
    /// </summary>
    public PutCommand(DOMOperationBase helper, IElement ePut)
        : this(Util.extractCommandId(helper, ePut, true),
               Util.extractMeta(helper, ePut, false),
               Util.extractItems(helper, ePut, true),
               Util.extractMoreData(helper, ePut, false))
    {
    }

    public override string Name {
      get { return COMMAND_NAME; }
    }

  }
}
