/*
 * Holds the header of one message: protocol version, session and message ids, application and
 * client details, device identity, and optional session URI, size limit, platform and credential.
 * It is built either from values or from a parsed header element through the Util extractors. Only
 * the protocol version is checked at construction, and ToStream decides which of the other values
 * appear.
 */
using System.Collections;
using SystemCollections=System.Collections;
using Fenrovo.CompactFramework.Synchronization.Protocol.HiveSync.Codecs;
using Fenrovo.CompactFramework.Synchronization.Protocol.HiveSync.Error;
using Fenrovo.CompactFramework.Synchronization.Core;

namespace Fenrovo.CompactFramework.Synchronization.Protocol.HiveSync {
  public class SyncHeader : IMessageElement {

    public SyncHeader(ProtocolVersion verproto, string ssid, short uMsgID,
      string strAppName, string strAppVer, string sessionURI,
      int lMaxResponseSize, Credential cred, string strPlatform, 
      string strClientVer, string strDeviceID, 
      string strDeviceModel, string strDeviceSN)
    {
      // verproto is the only argument passed to verifyNonNull, and ToStream adds m_verproto
      // without a null test.
      Fenrovo.CompactFramework.Synchronization.Core.Util.verifyNonNull(verproto);
      m_verproto=verproto;
      m_ssid=ssid;
      m_uMsgID=uMsgID;
      m_strAppName=strAppName;
      m_strAppVer=strAppVer;
      m_sessionURI=sessionURI;
      m_lMaxResponseSize=lMaxResponseSize;
      m_cred=cred;
      m_strPlatform=strPlatform;
      m_strClientVer=strClientVer;
      m_strDeviceID=strDeviceID;
      m_strDeviceModel=strDeviceModel;
      m_strDeviceSN=strDeviceSN;
    }

    /// <summary>
    /// The extractors for the protocol version, session id, message id and client version are
    /// passed true, and the rest are passed false; Platform is taken from extractDevTyp.
    /// </summary>
    public SyncHeader(DOMOperationBase helper, IElement syncHeaderElement):this(
      Util.extractVerProto(helper, syncHeaderElement, true), 
      Util.extractSessionID(helper, syncHeaderElement, true),
      Util.extractMessageID(helper, syncHeaderElement, true),
      Util.extractAppName(helper, syncHeaderElement, false),
      Util.extractAppVer(helper, syncHeaderElement, false),
      Util.extractSessionURI(helper, syncHeaderElement, false),
      Util.extractMaxRespSize(helper, syncHeaderElement, false),
      Util.extractCred(helper, syncHeaderElement, false), 
      Util.extractDevTyp(helper, syncHeaderElement, false),
      Util.extractClientVersion(helper, syncHeaderElement, true),
      Util.extractDeviceID(helper,syncHeaderElement,false),
      Util.extractDeviceModel(helper,syncHeaderElement,false),
      Util.extractDeviceSN(helper,syncHeaderElement,false)
      )
    {
    }
 
    public ProtocolVersion ProtoVersion {
      get { return m_verproto; }
    }

    /// <summary>
    /// A session id can be assigned after construction, and ToStream writes SessionID only while it
    /// is non-null.
    /// </summary>
    public string SyncSessionID {
      get { return m_ssid; }
      set { m_ssid=value; }
    }

    public short MessageID {
      get { return m_uMsgID; }
    }

    public string DeviceID {
      get { return m_strDeviceID; }
    }

    public string DeviceModel {
      get { return m_strDeviceModel;}
    }

    public string AppName {
      get { return m_strAppName; }
      set { m_strAppName=value; }
    }

    public string AppVer {
      get { return m_strAppVer; }
      set { m_strAppVer=value; }
    }

    public string SessionURI {
      get { return m_sessionURI; }
      set { m_sessionURI=value; }
    }

    public Credential Cred {
      get { return m_cred; }
    }

    public string Platform {
      get { return m_strPlatform; }
    }

    /// <summary>
    /// Entries go out in list order. The protocol version comes first, then MsgID, AppVer, AppName,
    /// ClientVer, DeviceID, DeviceModel and DeviceSN, which are added even when null. The optional
    /// entries follow.
    /// </summary>
    public void ToStream(DOMOperationBase helper, System.IO.Stream stream)
    {
      SystemCollections.ArrayList elements=new SystemCollections.ArrayList();

      elements.Add(m_verproto);
      elements.Add(new NamedValue("MsgID",m_uMsgID));
      elements.Add(new NamedValue("AppVer", m_strAppVer));
      elements.Add(new NamedValue("AppName", m_strAppName));
      elements.Add(new NamedValue("ClientVer", m_strClientVer));
      elements.Add(new NamedValue("DeviceID",m_strDeviceID));
      elements.Add(new NamedValue("DeviceModel", m_strDeviceModel));
      elements.Add(new NamedValue("DeviceSN", m_strDeviceSN));
      if (m_sessionURI != null) {
        elements.Add(new NamedValue("SessionURI", m_sessionURI));
      }
      // Only a positive size is written; 0 or a negative value leaves MaxRespSize out.
      if (m_lMaxResponseSize>0) {
        elements.Add(new NamedValue("MaxRespSize", m_lMaxResponseSize));
      }
      if (m_strPlatform != null) {
        elements.Add(new NamedValue("Platform", m_strPlatform));
      }
      // The Credential is added as it is, not wrapped in a NamedValue, in the same way as
      // m_verproto.
      if (m_cred != null) {
        elements.Add(m_cred);
      }
      // SessionID is the last entry, after the credential.
      if (m_ssid != null) {
        elements.Add(new NamedValue("SessionID", m_ssid));
      }
      helper.toStream("Header",elements.ToArray(),stream);
    }

    private ProtocolVersion m_verproto;
    private string m_ssid;
    private short m_uMsgID;
    private string m_strAppName;
    private string m_strAppVer;
    private string m_sessionURI;
    private int m_lMaxResponseSize;
    private Credential m_cred;
    private string m_strPlatform;
    private string m_strClientVer;
    private string m_strDeviceID;
    private string m_strDeviceModel;
    private string m_strDeviceSN;
  }
}
