/*
 * Indents StringBuilder text with tab characters. Indent appends one tab per level, and the two
 * append helpers indent first and then append, returning the same builder so calls chain.
 */
using System.Text;

namespace Fenrovo.CompactFramework.Utils.Extensions
{
	public static class StringBuilderExtensions
	{
		const char Tab = '\x9';
		const char WhiteSpace = ' ';

		public static StringBuilder Indent(this StringBuilder instance, int indent)
		{
			// Zero or negative levels append nothing, e.g. Indent(-2) returns the builder
			// unchanged.
			if (indent <= 0) return instance;
			return instance.Append(Tab, indent);
		}

		public static StringBuilder AppendIndented(this StringBuilder instance, int indent, string value)
		{
			return instance.Indent(indent).Append(value);
		}

		public static StringBuilder AppendFormatIndented(this StringBuilder instance, int indent, string value, params object[] args)
		{
			return instance.Indent(indent).AppendFormat(value, args);
		}
	}
}
