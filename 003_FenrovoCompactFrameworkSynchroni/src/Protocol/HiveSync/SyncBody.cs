/*
 * Holds the ordered commands of a message body and the Final flag, and writes them as a Body
 * element with the commands first and an optional Final entry last. The constructor is the only
 * check. The array must be non-null and non-empty and must contain no nulls. Every command's Name
 * must appear in ALLOWED_COMMANDS.
 */
using System;
using System.IO;

using SystemCollections = System.Collections;

using Fenrovo.CompactFramework.Synchronization.Protocol.HiveSync.Codecs;
using Fenrovo.CompactFramework.Synchronization.Protocol.HiveSync.Error;

namespace Fenrovo.CompactFramework.Synchronization.Protocol.HiveSync {
  /// <summary>
  /// Implements the SyncML Sync Body element type
  /// </summary>
  public class SyncBody : IMessageElement {
    public SyncBody(AbstractCommand[] commands,bool bFinal)
    {
      if (commands==null) {
        throw new RepresentationException("commands array parameter is null");
      }
      m_commands=commands;
      if (m_commands.Length<1) {
        throw new RepresentationException("AbstractCommand[] array length is less than 1");
      }

      for (int i=0;i<m_commands.Length;++i) {
	AbstractCommand cmd=m_commands[i];
	if (cmd==null) {
	  throw new RepresentationException("AbstractCommand array contains a null value, index = "+ i);
	}

        // Each name is looked up in the colon-separated list; e.g. a PutCommand (Name "Put") is
        // accepted, while a name not in the list throws with that name in the message.
        if (ALLOWED_COMMANDS.IndexOf(cmd.Name)<0) {
          throw new RepresentationException("command array contains the wrong command: "+cmd.Name);
        }
      }

      m_bFinal=bFinal;
    }

    /// <summary>
    /// The extractor for the commands is passed true, and the one for Final is passed false.
    /// </summary>
    public SyncBody(DOMOperationBase helper,IElement syncBodyElement)
      :this( Util.extractCommands(helper,syncBodyElement, true),
             Util.extractFinal(helper,syncBodyElement, false) )
    {
    }

    public AbstractCommand[] Commands {
      get { return m_commands; }
    }

    public bool Final {
      get { return m_bFinal; }
      set { m_bFinal=value; }
    }

    public void  ToStream(DOMOperationBase helper, Stream stream)
    {
      SystemCollections.ArrayList elements = new SystemCollections.ArrayList();

      elements.AddRange(m_commands);

      if (Final) {
        // Final has no content, so it is written as a named entry whose value is a null string.
        elements.Add(new NamedValue("Final",(string)null));
      }
      
      helper.toStream("Body",elements.ToArray(),stream);
    }

    private static string ALLOWED_COMMANDS=":Alert:Add:Exec:Get:Put:Results:Status:Install:Sync:";

    private AbstractCommand[] m_commands;
    private bool m_bFinal;
  }
}
