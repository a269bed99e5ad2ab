/*
 * Exception for protocol errors that carries a short status code beside the message; Status reads
 * UNKNOWN (-1) unless a code is passed.
 */
using System;
using Fenrovo.CompactFramework.Synchronization.Core.Error;

namespace Fenrovo.CompactFramework.Synchronization.Protocol
{
	public partial class ProtocolException : NexusException
	{
		public static short UNKNOWN = -1;

		/// <summary>
		/// The initializer covers the message-only constructor, which does not go through the
		/// three-argument one.
		/// </summary>
		private short statusCode=UNKNOWN;

		public ProtocolException(string strMsg) : base(strMsg)
		{
		}

		public ProtocolException(short statusCode, string strMsg) : this(statusCode, strMsg, null)
		{
		}

		public ProtocolException(string strMsg, Exception cause) : this(UNKNOWN, strMsg, cause)
		{
		}

		public ProtocolException(Exception cause) : this(UNKNOWN, "", cause)
		{
		}

		public ProtocolException(short statusCode, string strMsg, Exception cause) : base(strMsg, cause)
		{
			this.statusCode = statusCode;
		}

		public short Status
		{
			get
			{
				return this.statusCode;
			}
		}
	}
}
