using System;
using System.Globalization;
using System.IO;
using Fenrovo.CompactFramework.Synchronization.Core;
using Fenrovo.CompactFramework.Synchronization.Protocol.HiveSync.Error;

namespace Fenrovo.CompactFramework.Synchronization.Protocol.HiveSync.Codecs.Binary
{
	/// <summary>
	/// The binary wire form of a HiveSync message. Every byte that starts a token says what it is:
	/// <list type="bullet">
	/// <item>0x00 closes the element opened last;</item>
	/// <item>a tag code from Constants (1-63) opens an element with content or children;</item>
	/// <item>a tag code + 0x40 is a whole element with nothing inside;</item>
	/// <item>0x80-0x86 is content of the open element: a string (in the code page) or a byte array,
	/// each as a 4-byte length and its bytes, or a byte, short, int, long or bool in big-endian
	/// order.</item>
	/// </list>
	/// For example CmdID = 3 (a short) is 0D 83 00 03 00.
	/// </summary>
	public class DOMOperationImpl : DOMOperationBase
	{
		public const byte END = 0x00;
		public const byte EMPTY_FLAG = 0x40;
		public const byte TAG_MASK = 0x3F;
		public const byte CONTENT_STRING = 0x80;
		public const byte CONTENT_BYTES = 0x81;
		public const byte CONTENT_BYTE = 0x82;
		public const byte CONTENT_SHORT = 0x83;
		public const byte CONTENT_INT = 0x84;
		public const byte CONTENT_LONG = 0x85;
		public const byte CONTENT_BOOL = 0x86;

		public DOMOperationImpl(int codePage) : base(codePage)
		{
		}

		public override IElement toElement(Stream stream, string strElementName)
		{
			using (MemoryStream ms = new MemoryStream())
			{
				stream.CopyTo(ms);
				return toElement(ms.ToArray(), strElementName);
			}
		}

		/// <summary>
		/// Decodes a whole message; its first element must be the named root and must be closed
		/// before the data ends.
		/// </summary>
		public override IElement toElement(byte[] aMessage, string strElementName)
		{
			if (aMessage == null || aMessage.Length == 0)
				throw new RepresentationException("Empty message");

			BinaryElement root = null;
			BinaryElement current = null;
			int pos = 0;
			while (pos < aMessage.Length)
			{
				byte token = aMessage[pos++];
				if (token == END)
				{
					if (current == null)
						throw new RepresentationException("Unexpected end of element at " + (pos - 1));
					current = current.Parent;
					if (current == null)
						break;
				}
				else if ((token & CONTENT_STRING) != 0)
				{
					if (current == null)
						throw new RepresentationException("Content outside of an element at " + (pos - 1));
					current.AddContent(ReadContent(token, aMessage, ref pos), CodePage);
				}
				else
				{
					string name = Constants.TagByValue((byte)(token & TAG_MASK));
					bool empty = (token & EMPTY_FLAG) != 0;
					if (root == null)
					{
						if (name != strElementName)
							throw new RepresentationException("Root element is " + name + ", expected " + strElementName);
						root = new BinaryElement(name, null);
						if (empty)
							break;
						current = root;
					}
					else
					{
						if (current == null)
							throw new RepresentationException("Element after the end of the root at " + (pos - 1));
						BinaryElement element = new BinaryElement(name, current);
						if (!empty)
							current = element;
					}
				}
			}
			if (root == null || current != null)
				throw new RepresentationException("Truncated message");
			return new ElementImpl(root, CodePage);
		}

		private object ReadContent(byte type, byte[] data, ref int pos)
		{
			switch (type)
			{
				case CONTENT_STRING:
				{
					int length = ReadLength(data, ref pos);
					string text = StringUtils.ASCIIArrayToString(CodePage, data, pos, length);
					pos += length;
					return text;
				}
				case CONTENT_BYTES:
				{
					int length = ReadLength(data, ref pos);
					byte[] bytes = new byte[length];
					Array.Copy(data, pos, bytes, 0, length);
					pos += length;
					return bytes;
				}
				case CONTENT_BYTE:
					Need(data, pos, 1);
					return data[pos++];
				case CONTENT_SHORT:
				{
					Need(data, pos, 2);
					short value = TypeUtil.NetToHostInt16(data, pos);
					pos += 2;
					return value;
				}
				case CONTENT_INT:
				{
					Need(data, pos, 4);
					int value = TypeUtil.NetToHostInt32(data, pos);
					pos += 4;
					return value;
				}
				case CONTENT_LONG:
				{
					Need(data, pos, 8);
					long value = TypeUtil.NetToHostInt64(data, pos);
					pos += 8;
					return value;
				}
				case CONTENT_BOOL:
					Need(data, pos, 1);
					return data[pos++] != 0;
				default:
					throw new RepresentationException("Unknown content type " + type + " at " + (pos - 1));
			}
		}

		private static int ReadLength(byte[] data, ref int pos)
		{
			Need(data, pos, 4);
			uint length = TypeUtil.NetToHostUInt32(data, pos);
			pos += 4;
			if (length > (uint)(data.Length - pos))
				throw new RepresentationException("Content length " + length + " beyond the end of the message");
			return (int)length;
		}

		private static void Need(byte[] data, int pos, int count)
		{
			if (pos + count > data.Length)
				throw new RepresentationException("Truncated content at " + pos);
		}

		/// <summary>
		/// The first child of that name, or null; a required child that is missing throws.
		/// </summary>
		public override IElement extractElement(object eParent, string childName, bool isRequired)
		{
			IElement parent = eParent as IElement;
			if (parent != null)
			{
				foreach (IElement child in parent.findChildren(childName))
					return child;
			}
			if (isRequired)
				throw new RepresentationException("Missing required element " + childName + (parent != null ? " in " + parent.Name : string.Empty));
			return null;
		}

		public override string extractElementText(object eParent, string childName, bool isRequired)
		{
			IElement e = extractElement(eParent, childName, isRequired);
			return e == null ? null : e.Text;
		}

		/// <summary>
		/// iHow: 0 opens the element, 1 closes the element opened last, 2 writes an element with
		/// nothing inside.
		/// </summary>
		public override void elementRepresentation(Stream ms, string strElementName, int iHow)
		{
			switch (iHow)
			{
				case 0:
					ms.WriteByte(Constants.TagByName(strElementName));
					break;
				case 1:
					ms.WriteByte(END);
					break;
				case 2:
					ms.WriteByte((byte)(Constants.TagByName(strElementName) | EMPTY_FLAG));
					break;
				default:
					throw new RepresentationException("Invalid element representation " + iHow + " for " + strElementName);
			}
		}

		/// <summary>
		/// Values of other types go as their invariant text.
		/// </summary>
		public override void contentRepresentation(Stream ms, object oContent)
		{
			if (oContent == null)
				return;
			if (oContent is byte[])
			{
				WriteBlock(ms, CONTENT_BYTES, (byte[])oContent);
			}
			else if (oContent is string)
			{
				WriteBlock(ms, CONTENT_STRING, StringUtils.StringToASCIIArray(CodePage, (string)oContent));
			}
			else if (oContent is byte)
			{
				ms.WriteByte(CONTENT_BYTE);
				ms.WriteByte((byte)oContent);
			}
			else if (oContent is short)
			{
				ms.WriteByte(CONTENT_SHORT);
				ms.Write(TypeUtil.HostToNetInt16((short)oContent), 0, 2);
			}
			else if (oContent is int)
			{
				ms.WriteByte(CONTENT_INT);
				ms.Write(TypeUtil.HostToNetInt32((int)oContent), 0, 4);
			}
			else if (oContent is long)
			{
				ms.WriteByte(CONTENT_LONG);
				ms.Write(TypeUtil.HostToNetInt64((long)oContent), 0, 8);
			}
			else if (oContent is bool)
			{
				ms.WriteByte(CONTENT_BOOL);
				ms.WriteByte((bool)oContent ? (byte)1 : (byte)0);
			}
			else
			{
				string text = oContent is IFormattable ? ((IFormattable)oContent).ToString(null, CultureInfo.InvariantCulture) : oContent.ToString();
				WriteBlock(ms, CONTENT_STRING, StringUtils.StringToASCIIArray(CodePage, text));
			}
		}

		private static void WriteBlock(Stream ms, byte type, byte[] data)
		{
			ms.WriteByte(type);
			ms.Write(TypeUtil.HostToNetUInt32((uint)data.Length), 0, 4);
			ms.Write(data, 0, data.Length);
		}
	}
}
