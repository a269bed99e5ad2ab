using System;
using System.IO;
using Fenrovo.CompactFramework.Synchronization.Core;
using Fenrovo.CompactFramework.Synchronization.Protocol.HiveSync.Codecs;
using Fenrovo.CompactFramework.Synchronization.Protocol.HiveSync.Error;

namespace Fenrovo.CompactFramework.Synchronization.Protocol.HiveSync
{
	/// <summary>Class embedding the Data part of an itemized command</summary>
	public class Data : IMessageElement
	{
		private object m_oData;

		/// <summary>
		/// Shared by all instances; changing it alters how every string or byte payload is
		/// converted.
		/// </summary>
		public static int CodePage
		{
			get; set;
		}

		public Data(object data)
		{
			this.m_oData = data;
		}


		/// <summary>creates a Data instance from a byte[] raw data
		///@param abData the array of bytes containing raw data</summary>
		public Data(byte[] abData)
		{
			this.m_oData = abData;
		}

		public Data (short iData)
		{
			this.m_oData = iData;
		}

		/// <summary>constructs a Data instance from a String instance.
		///For transport purposes, the string will be encoded using the
		///code page set in CodePage</summary>
		///@param strData the string content of this command's data.
		public Data(string strData)
		{
			this.m_oData = strData;
		}

		public Data(long lData)
		{
			this.m_oData = lData;
		}

		public Data(DOMOperationBase helper, IElement eData)
		{
			// Stores whatever the element's Value holds, so later conversions depend on its
			// runtime type.
			m_oData = eData.Value;
		}

		/// <summary>Returns the inner string representation of this Data instance
		///@return the locally stored String representation of this Data instance</summary>
		public string StringValue
		{
			get
			{
				// Byte payloads are decoded with the static CodePage; other kinds use their
				// ToString.
				if (m_oData.GetType()==typeof(byte[]))
				{
					return StringUtils.ASCIIArrayToString(CodePage,(byte[]) m_oData);
				}
				return m_oData.ToString();
			}
		}

		/// <summary>Returns the inner raw bytes representation of this Data instance
		///@return the inner raw bytes stored into this Data instance</summary>
		public byte[] Value
		{
			get
			{
				if (m_oData.GetType()==typeof(byte[]))
				{
					return (byte[]) this.m_oData;
				}
				// Non-byte payloads are encoded on each read, so a number 42 becomes the bytes of
				// "42".
				return StringUtils.StringToASCIIArray(CodePage, m_oData.ToString());
			}
		}


		/// <summary>Constructs an empty Data instance</summary>
		public static Data Empty
		{
			get
			{
				return new Data(new byte[0]);
			}
		}

		///<seealso cref="IMessageElement.ToStream"/>
		public void ToStream(DOMOperationBase helper, Stream stream)
		{
			helper.toStream("Data", this.m_oData, stream);
		}
	}
}
