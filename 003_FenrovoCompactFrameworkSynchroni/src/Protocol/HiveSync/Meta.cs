/*
 * Holds a command's optional metadata and writes it as a Meta element. Each field starts at a
 * sentinel that means absent: null for strings, int.MinValue for the integers, and
 * DateTime.MinValue for Last. ToStream leaves out any field still at its sentinel. This lets one
 * class serve both sparse outgoing metadata and metadata parsed from an incoming element. Parsing
 * goes through the Util extractors, and writing hands a list of NamedValue entries to
 * DOMOperationBase.toStream.
 */
using System;
using Fenrovo.CompactFramework.Synchronization.Protocol.HiveSync.Codecs;
using Fenrovo.CompactFramework.Synchronization.Protocol.HiveSync.Error;
using SystemCollections = System.Collections;
using S = Fenrovo.CompactFramework.Synchronization.Core;

namespace Fenrovo.CompactFramework.Synchronization.Protocol.HiveSync {
  /// <summary>
  /// Implements the SyncML Meta element type
  /// </summary>
  public class Meta : IMessageElement {

    /// <summary>
    /// Leaves the fields at their sentinels; callers then set only the properties they need, and
    /// ToStream leaves out the rest.
    /// </summary>
    public
    Meta() {
    }

    /// <summary>
    /// Stores every argument as given without checks; pass null, int.MinValue or DateTime.MinValue
    /// for a value that ToStream should leave out.
    /// </summary>
    public Meta(string strCreator, string strType, S.SyncType eMode,
                int lOffset, int lLength, int iLUID, int iGUID, string strName,
                ReqClientAction clAction, DateTime oLast, DateTime oNext)

    {
      m_strCreator = strCreator;
      m_strType = strType;
      m_eMode = eMode;
      m_lOffset = lOffset;
      m_lLength = lLength;
      m_iLUID = iLUID;
      m_iGUID = iGUID;
      m_strName = strName;
      m_eAction = clAction;
      m_oLastAnchor = oLast;
      m_oNextAnchor = oNext;
    }

    /// <summary>
    /// Reads each field from a parsed Meta element, passing false as the last argument to every
    /// extractor, and then chains to the field-by-field constructor.
    /// </summary>
    public Meta(DOMOperationBase helper, IElement eMeta):this(
        Util.extractCreator(helper, eMeta, false),
        Util.extractType(helper, eMeta, false),
        Util.extractSyncType(helper, eMeta, false),
        Util.extractOffset(helper, eMeta, false),
        Util.extractLength(helper, eMeta, false),
        Util.extractLUID(helper, eMeta, false),
        Util.extractGUID(helper, eMeta, false),
        Util.extractName(helper, eMeta, false),
        Util.extractAction(helper, eMeta, false),
        Util.extractLast(helper, eMeta, false),
        Util.extractNext(helper, eMeta, false))
    {
    }

    public override string ToString() {
      return "Meta ";
    }

    public ReqClientAction Action {
      get { return m_eAction; }
      set { m_eAction = value; }
    }

    public S.SyncType SyncMode {
      get { return m_eMode; }
      set { m_eMode = value; }
    }

    public string Creator {
      get { return m_strCreator; }
      set { m_strCreator = value; }
    }

    public string Name {
      get { return m_strName; }
      set { m_strName = value; }
    }

    public string Type {
      get { return m_strType; }
      set { m_strType = value; }
    }

    public int LUID {
      get { return m_iLUID; }
      set { m_iLUID = value; }
    }

    public int GUID {
      get { return m_iGUID; }
      set { m_iGUID = value; }
    }

    public int Offset {
      get { return m_lOffset; }
      set { m_lOffset = value; }
    }

    public int Length {
      get { return m_lLength; }
      set { m_lLength = value; }
    }

    public DateTime Last {
      get { return m_oLastAnchor; }
      set { m_oLastAnchor = value; }
    }

    public DateTime Next {
      get { return m_oNextAnchor; }
      set { m_oNextAnchor = value; }
    }

    public void ToStream(DOMOperationBase helper,System.IO.Stream stream ) {

      SystemCollections.ArrayList oEntries = new SystemCollections.ArrayList();

      if (m_strCreator != null)
        oEntries.Add(new NamedValue("Creator",m_strCreator));
      if (m_strType != null)
        oEntries.Add(new NamedValue("Type",m_strType));
      // SyncType and ReqClientAction are written as their numeric byte value through the byte
      // NamedValue constructor, and a value of 0 counts as unset and is omitted.
      if ((byte)m_eMode != (byte)0)
        oEntries.Add(new NamedValue("Mode",(byte)m_eMode));
      // int.MinValue marks an unset integer, so 0 is still written; e.g. Offset 0 produces an
      // Offset entry, while the default int.MinValue produces none.
      if (m_lOffset != int.MinValue)
        oEntries.Add(new NamedValue("Offset",m_lOffset));
      if (m_lLength != int.MinValue)
        oEntries.Add(new NamedValue("Length",m_lLength));
      if (m_iLUID != int.MinValue)
        oEntries.Add(new NamedValue("LUID",m_iLUID));
      if (m_iGUID != int.MinValue)
        oEntries.Add(new NamedValue("GUID",m_iGUID));
      if (m_strName != null)
        oEntries.Add(new NamedValue("Name", m_strName));
      if ((byte)m_eAction != (byte)0)
        oEntries.Add(new NamedValue("Action",(byte)m_eAction));
      // Anchors use the invariant sortable pattern "s" (yyyy-MM-ddTHH:mm:ss, no time zone), so the
      // text does not depend on the device culture.
      if (m_oLastAnchor != DateTime.MinValue)
        oEntries.Add(new NamedValue("Last",m_oLastAnchor.ToString("s",System.Globalization.DateTimeFormatInfo.InvariantInfo)));
      if (m_oLastAnchor != DateTime.MinValue)
        oEntries.Add(new NamedValue("Next",m_oNextAnchor.ToString("s",System.Globalization.DateTimeFormatInfo.InvariantInfo)));

      helper.toStream("Meta",oEntries.ToArray(),stream);
    }
    /// <summary>
    /// These initializers set the sentinels that ToStream tests, so changing one means changing the
    /// matching check there.
    /// </summary>
    private string m_strCreator=null;
    private string m_strType=null;
    private S.SyncType m_eMode;
    private int m_lOffset=int.MinValue;
    private int m_lLength=int.MinValue;
    private int m_iLUID=int.MinValue;
    private int m_iGUID=int.MinValue;
    private string m_strName=null;
    private ReqClientAction m_eAction=ReqClientAction.NONE;
    private DateTime m_oLastAnchor=DateTime.MinValue;
    private DateTime m_oNextAnchor=DateTime.Now;
  }
}
