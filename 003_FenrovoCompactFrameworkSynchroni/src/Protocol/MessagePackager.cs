using System;
using System.Collections;
using System.Collections.Specialized;
using System.IO;
using Fenrovo.CompactFramework.Synchronization.Core;
using Fenrovo.CompactFramework.Synchronization.Core.Error;
using Fenrovo.CompactFramework.Synchronization.Core.Security;
using Fenrovo.CompactFramework.Synchronization.Protocol.HiveSync;
using Fenrovo.CompactFramework.Synchronization.Protocol.HiveSync.Codecs;
using Fenrovo.CompactFramework.Synchronization.Protocol.HiveSync.Error;

namespace Fenrovo.CompactFramework.Synchronization.Protocol
{
	public abstract class MessagePackager
	{
		protected int _codePage;
		protected string _charset;
		private static readonly HybridDictionary _codePageMapping;

		static MessagePackager()
		{
			// Keyed by charset name; several names may share one code page, as the empty name and
			// iso-8859-1 both map to 1252.
			_codePageMapping = new HybridDictionary(15);
			//map of all supported charset. In MS Windows code page are the only
			//supported encoding (at least for ascii)
			_codePageMapping.Add("", 1252);
			//unicode
			_codePageMapping.Add("UTF8", 65001);
			_codePageMapping.Add("UTF7", 65000);
			
			//ANSI X3.4 charset
			_codePageMapping.Add("ASCII", 27001);

			_codePageMapping.Add("iso-8859-1", 1252);
			_codePageMapping.Add("iso-8859-2", 1250);
			_codePageMapping.Add("iso-8859-5", 1251);
			_codePageMapping.Add("iso-8859-7", 1253);
			_codePageMapping.Add("iso-8859-9", 1254);
			_codePageMapping.Add("iso-8859-8", 1255);
			_codePageMapping.Add("iso-8859-6", 1256);
		}

		/// <summary>
		/// Takes the first charset whose code page matches; with 1252 that may be either the empty
		/// name or iso-8859-1, depending on dictionary order, and an unmapped code page leaves the
		/// empty name.
		/// </summary>
		protected MessagePackager(int codePage)
		{
			_codePage = codePage;
			_charset = "";
			// get the charset for the given code page
			foreach (DictionaryEntry entry in _codePageMapping)
			{
				if ((int)entry.Value == _codePage)
				{
					_charset = entry.Key.ToString();
					break;
				}
			}
		}

		/// <summary>
		/// Given a content type, return the code page id encoding the
		/// character set specified in the content type string.
		/// Example of content type: "text/xml; charset=iso-8859-1"
		/// </summary>
		public static int GetCodePageFromContentType(string contentType)
		{
			string charset;
			// retrieve the charset from the content type
			string[] pieces = contentType.Split(";".ToCharArray());
			// Only a single parameter is read; with zero or several parameters the default charset
			// applies.
			if(pieces.Length == 2)
			{
				// Assumes the parameter starts with "charset="; a shorter piece throws here, and
				// the name is matched case-sensitively, so "utf-8" is rejected.
				charset = pieces[1].Trim().Substring("charset=".Length);
			}
			else
			{
				// applies the default character set
				charset = "UTF8";
			}
			// return expected Exception if codepage is not defined!
			if (_codePageMapping[charset]==null)
			{
				throw new UnsupportedMediaTypeException("Unable to find a handler for "+charset);
			}

			return (int)_codePageMapping[charset];
		}

		public abstract IMessageElement DecodeMessage(byte[] aMessage);
		public abstract IMessageElement ReadMessageFromStream(Stream stream);
		public abstract IMessageElement ReadMessageFromStream(byte[] buff);
		public abstract void WriteMessageToStream(IMessageElement msg, Stream stream);

		public string Charset
		{
			get
			{
				return this._charset;
			}
		}

		public int CodePage
		{
			get
			{
				return this._codePage;
			}
		}
	}
}
