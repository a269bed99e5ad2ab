using System.Collections.Generic;
using Fenrovo.CompactFramework.Synchronization.Core;

namespace Fenrovo.CompactFramework.Synchronization.Protocol.HiveSync.Codecs.Binary
{
	/// <summary>
	/// One element of a decoded binary message: its tag name, the content written inside it (a
	/// string, a byte array or a number) and its child elements in the order they were read.
	/// </summary>
	public class BinaryElement
	{
		private readonly string _name;
		private readonly BinaryElement _parent;
		private readonly List<BinaryElement> _children = new List<BinaryElement>();
		private object _content;

		public BinaryElement(string name, BinaryElement parent)
		{
			_name = name;
			_parent = parent;
			if (parent != null)
				parent._children.Add(this);
		}

		public string Name
		{
			get { return _name; }
		}

		public BinaryElement Parent
		{
			get { return _parent; }
		}

		public List<BinaryElement> Children
		{
			get { return _children; }
		}

		public object Content
		{
			get { return _content; }
		}

		/// <summary>
		/// Content written in several pieces is joined: byte arrays end to end, anything else as
		/// text.
		/// </summary>
		public void AddContent(object content, int codePage)
		{
			if (_content == null)
			{
				_content = content;
			}
			else if (_content is byte[] && content is byte[])
			{
				byte[] first = (byte[])_content;
				byte[] second = (byte[])content;
				byte[] joined = new byte[first.Length + second.Length];
				first.CopyTo(joined, 0);
				second.CopyTo(joined, first.Length);
				_content = joined;
			}
			else
			{
				_content = ContentToText(_content, codePage) + ContentToText(content, codePage);
			}
		}

		public static string ContentToText(object content, int codePage)
		{
			if (content == null)
				return null;
			if (content is byte[])
				return StringUtils.ASCIIArrayToString(codePage, (byte[])content);
			if (content is System.IFormattable)
				return ((System.IFormattable)content).ToString(null, System.Globalization.CultureInfo.InvariantCulture);
			return content.ToString();
		}
	}
}
