/*
 * Pairs an element name with a string, int, short or byte value and writes the pair through
 * helper.toStream, which receives the value boxed as an object that keeps its original type.
 */
using System;

using Fenrovo.CompactFramework.Synchronization.Core;
using Fenrovo.CompactFramework.Synchronization.Protocol.HiveSync.Codecs;
using Fenrovo.CompactFramework.Synchronization.Protocol.HiveSync.Error;


namespace Fenrovo.CompactFramework.Synchronization.Protocol.HiveSync {
  /// <summary>
  /// Implements the SyncML Named Value Element Type
  /// </summary>
  public class NamedValue : IMessageElement {

    /// <summary>
    /// Every public constructor chains here, so a null name throws RepresentationException before
    /// any value is stored; a null string value is accepted.
    /// </summary>
    private NamedValue(string strName)
    {
      if (strName==null) {
        throw new RepresentationException("The Name parameter cannot be null");
      }
      m_strName = strName;
    }

    public NamedValue(string strName,string strValue):this(strName)
    {
      m_oValue=strValue;
    }

    public NamedValue(string strName,int iValue):this(strName)
    {
      m_oValue=iValue;
    }

    public NamedValue(string strName,short shValue):this(strName)
    {
      m_oValue=shValue;
    }

    public NamedValue(string strName,byte nValue):this(strName)
    {
      m_oValue=nValue;
    }


    public void ToStream(DOMOperationBase helper, System.IO.Stream stream)
    {
      helper.toStream(m_strName,m_oValue,stream);
    }

    public string m_strName;
    public object m_oValue;
  }
}
