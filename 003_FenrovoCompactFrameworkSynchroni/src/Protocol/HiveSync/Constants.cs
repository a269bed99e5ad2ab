/*
 * Holds the protocol's MIME types and XML element names, plus a static table that pairs each
 * element name with a one-byte tag, so a binary codec can turn names into bytes and back. The
 * static constructor fills the table once, before any member of the class is first used, and
 * TagByName and TagByValue only read it. CodePageToCharsetName turns a numeric code page into one
 * of the charset names that MessagePackager's table uses as keys.
 */
using System.Collections;

namespace Fenrovo.CompactFramework.Synchronization.Protocol.HiveSync
{
	/// <summary>Collection of Constants commonly used</summary>
	public class Constants
	{
		public const string MIMETYPE_HIVESYNC_XML = "application/vnd.hivesync.xml";
		public const string MIMETYPE_HIVESYNC_BIN = "application/vnd.hivesync.bin";

		// XML element names
		public const string TAG_HIVESYNC = "HiveSync";
		public const string TAG_HEADER = "Header";
		public const string TAG_BODY = "Body";
		public const string TAG_SESSION_URI = "SessionURI";
		public const string TAG_SESSION_ID = "SessionID";
		public const string TAG_CREDENTIAL = "Cred";
		public const string TAG_PROTOCOL_VERSION = "ProtoVer";
		public const string TAG_MAX_RESPONSE_SIZE = "MaxRespSize";
		public const string TAG_PLATFORM = "Platform";
		public const string TAG_APPNAME = "AppName";
		public const string TAG_APPVER = "AppVer";
		public const string TAG_MSGID = "MsgID";
		public const string TAG_CMDID = "CmdID";
		public const string TAG_REFID = "RefID";
		public const string TAG_MSGREFID = "MsgRefID";
		public const string TAG_ALERT = "Alert";
		public const string TAG_SYNC = "Sync";
		public const string TAG_PUT = "Put";
		public const string TAG_GET = "Get";
		public const string TAG_FINAL = "Final";
		public const string TAG_INSTALL = "Install";
		public const string TAG_EXEC = "Exec";
		public const string TAG_MAP = "Map";
		public const string TAG_STATUS = "Status";
		public const string TAG_RESULTS = "Results";
		public const string TAG_CODE = "Code";
		public const string TAG_DESCRIPTION = "Desc";
		public const string TAG_ITEM = "Item";
		public const string TAG_META = "Meta";
		public const string TAG_DATA = "Data";
		public const string TAG_MOREDATA = "MoreData";
		public const string TAG_MODE = "Mode";
		public const string TAG_CREATOR = "Creator";
		public const string TAG_TYPE = "Type";
		public const string TAG_ATTR = "Attr";
		public const string TAG_LUID = "LUID";
		public const string TAG_GUID = "GUID";
		public const string TAG_OFFSET = "Offset";
		public const string TAG_LENGTH = "Length";
		public const string TAG_LAST = "Last";
		public const string TAG_NEXT = "Next";
		public const string TAG_ACTION = "Action";
		public const string TAG_NAME = "Name";
		public const string TAG_CVER = "ClientVer";
		public const string TAG_DEVICE_ID = "DeviceID";
		public const string TAG_DEVICE_MODEL = "DeviceModel";
		public const string TAG_DEVICE_SN = "DeviceSN";

		/// <summary>
		/// Keys are tag names and values are boxed bytes; each name and each byte appears once, so
		/// the table can be searched in both directions.
		/// </summary>
		private static Hashtable tags_hash;

		/// <summary>
		/// Hashtable.Add throws on a repeated name, which would make the type's initialization
		/// fail. Codes run from 1 to 43 and then from 48 to 51, so 44 to 47 have no name.
		/// </summary>
		static Constants()
		{
			tags_hash = new Hashtable();
			AddMapping(TAG_HIVESYNC, 1);
			AddMapping(TAG_HEADER, 2);			
			AddMapping(TAG_BODY, 3);
			AddMapping(TAG_SESSION_URI, 4);
			AddMapping(TAG_SESSION_ID, 5);
			AddMapping(TAG_CREDENTIAL, 6);
			AddMapping(TAG_PROTOCOL_VERSION, 7);
			AddMapping(TAG_MAX_RESPONSE_SIZE, 8);
			AddMapping(TAG_PLATFORM, 9);
			AddMapping(TAG_APPNAME, 10);
			AddMapping(TAG_APPVER, 11);
			AddMapping(TAG_MSGID, 12);
			AddMapping(TAG_CMDID, 13);
			AddMapping(TAG_REFID, 14);
			AddMapping(TAG_MSGREFID, 15);
			AddMapping(TAG_ALERT, 16);
			AddMapping(TAG_SYNC, 17);
			AddMapping(TAG_PUT, 18);
			AddMapping(TAG_GET, 19);
			AddMapping(TAG_FINAL, 20);
			AddMapping(TAG_INSTALL, 21);
			AddMapping(TAG_EXEC, 22);
			AddMapping(TAG_MAP, 23);
			AddMapping(TAG_STATUS, 24);
			AddMapping(TAG_RESULTS, 25);
			AddMapping(TAG_CODE, 26);
			AddMapping(TAG_DESCRIPTION, 27);
			AddMapping(TAG_ITEM, 28);
			AddMapping(TAG_META, 29);
			AddMapping(TAG_DATA, 30);
			AddMapping(TAG_MOREDATA, 31);
			AddMapping(TAG_MODE, 32);
			AddMapping(TAG_CREATOR, 33);
			AddMapping(TAG_TYPE, 34);
			AddMapping(TAG_ATTR, 35);
			AddMapping(TAG_LUID, 36);
			AddMapping(TAG_GUID, 37);
			AddMapping(TAG_OFFSET, 38);
			AddMapping(TAG_LENGTH, 39);
			AddMapping(TAG_LAST, 40);
			AddMapping(TAG_NEXT, 41);
			AddMapping(TAG_ACTION, 42);
			AddMapping(TAG_NAME, 43);
			AddMapping(TAG_CVER, 48);
			AddMapping(TAG_DEVICE_ID, 49);
			AddMapping(TAG_DEVICE_MODEL, 50);
			AddMapping(TAG_DEVICE_SN, 51);
		}

		/// <summary>
		/// The integer literals become byte constants at each call, so every value is boxed as a
		/// byte and the (byte) unbox in the lookups matches its type.
		/// </summary>
		private static void AddMapping(string strTagName, byte nTagValue)
		{
			tags_hash.Add(strTagName, nTagValue);
		}

		public static byte TagByName(string strName)
		{
			// For example, "Item" gives 28; a name that is not in the table throws instead of
			// returning 0.
			if(tags_hash.Contains(strName))
				return ((byte)tags_hash[strName]);
			else
				throw new ProtocolException("Tag "+strName+" not defined");
		}

		public static string TagByValue(byte cId)
		{
			// ContainsValue scans the values first, then the loop finds the key that holds that
			// byte; since codes are unique, the first match is the only one. For example, 28 gives
			// "Item".
			if(tags_hash.ContainsValue(cId))
			{
				foreach(object oName in tags_hash.Keys)
				{
					if (cId==(byte)tags_hash[oName])
						return (string)oName;
				}
			}
			// Reached for any byte that has no name, such as 44.
			throw new  ProtocolException("Binary tag "+cId+" not defined");
		}

		public static string CodePageToCharsetName(int codePage)
		{
			// Each case pairs a code page with the charset name that MessagePackager maps back to
			// it; any other code page gives an empty string.
			switch(codePage)
			{
				case 65001:
					return "UTF8";
				case 65000:
					return "UTF7";
				case 27001:
					return "ASCII";
				case 1252:
					return "iso-8859-1";
				case 1250:
					return "iso-8859-2";
				case 1251:
					return "iso-8859-5";
				case 1253:
					return "iso-8859-7";
				case 1254:
					return "iso-8859-9";
				case 1255:
					return "iso-8859-8";
				case 1256:
					return "iso-8859-6";
				default:
					return "";
			}
		}
	}
}
