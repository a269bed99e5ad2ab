using System.Collections;

namespace Fenrovo.CompactFramework.Synchronization.Protocol.HiveSync.Codecs.Binary
{
	/// <summary>
	/// The IElement view of a decoded BinaryElement; text is read with the code page of the
	/// operation that decoded it.
	/// </summary>
	public class ElementImpl : IElement
	{
		private readonly BinaryElement _element;
		private readonly int _codePage;

		public ElementImpl(BinaryElement element, int codePage)
		{
			_element = element;
			_codePage = codePage;
		}

		public BinaryElement Element
		{
			get { return _element; }
		}

		public string Name
		{
			get { return _element.Name; }
		}

		/// <summary>
		/// Null for an element written without content.
		/// </summary>
		public string Text
		{
			get { return BinaryElement.ContentToText(_element.Content, _codePage); }
		}

		public object Value
		{
			get { return _element.Content; }
		}

		public IElement Parent
		{
			get { return _element.Parent == null ? null : new ElementImpl(_element.Parent, _codePage); }
		}

		public ICollection Children
		{
			get
			{
				ArrayList children = new ArrayList(_element.Children.Count);
				foreach (BinaryElement child in _element.Children)
					children.Add(new ElementImpl(child, _codePage));
				return children;
			}
		}

		public ICollection findChildren(string name)
		{
			ArrayList children = new ArrayList();
			foreach (BinaryElement child in _element.Children)
			{
				if (child.Name == name)
					children.Add(new ElementImpl(child, _codePage));
			}
			return children;
		}

		/// <summary>
		/// Null when there is no such child.
		/// </summary>
		public string getChildText(string name)
		{
			foreach (BinaryElement child in _element.Children)
			{
				if (child.Name == name)
					return BinaryElement.ContentToText(child.Content, _codePage);
			}
			return null;
		}
	}
}
