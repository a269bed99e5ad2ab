/*
 * Holds one sync login: server name, user, a clear password and two encrypted password forms.
 * Identity is by value: Equals compares user, server and both encrypted forms, ignores the clear
 * password, and the hash is taken from the derived Name. DeepClone copies all five properties.
 * WriteXml never stores the clear text. It writes a mask in its place and, when no encrypted form
 * exists, writes the MD5 hash of the clear text as EncryptedPassword. After a write and read,
 * Password therefore holds the mask rather than the typed text.
 */
using System;
using System.Xml.Serialization;
using System.Xml;
using System.Xml.Schema;
using Fenrovo.CompactFramework.Collections;
using Fenrovo.CompactFramework.Security;
using Fenrovo.CompactFramework.Utils;
namespace Fenrovo.Taltedex.Business.Common {

	[XmlRootAttribute("SyncProfile")]
	public class SyncProfileInfo : IEquatable<SyncProfileInfo>, IDeepCloneable<SyncProfileInfo>, IDeepCloneable, IXmlSerializable {
		public const string  FakePassword = @"********";

		public string SyncServerName { get; set; }
		public string UserName { get; set; }
		public string Password { get; set; }
		public string EncryptedPassword { get; set; }
		public string Encrypted2Password { get; set; }
		/// <summary>
		/// Joins the server and the user name without spaces, then lowercases the result; for
		/// example "Srv" and "John Doe" give "srv_johndoe". UserName must not be null, because
		/// Replace is called on it.
		/// </summary>
		public string Name {
			get {
				return (SyncServerName + @"_" + UserName.Replace(@" ", "")).ToLower();
			}
		}
		/// <summary>
		/// Reverses Name. If name ends with "_" plus the user name without spaces and in lower
		/// case, that suffix is removed: ("srv_a_johndoe", "John Doe") gives "srv_a". Otherwise the
		/// text before the first "_" is returned: ("srv_x", "Bob") gives "srv". If the text has no
		/// "_", or starts with one, the result is null. Only the suffix is lowercased, so a name
		/// with capitals in its user part falls through to the first-underscore branch.
		/// </summary>
		public static string ExtractServerName(string name, string userName) {
			string endingName = @"_" + userName.Replace(@" ", "").ToLower();
			if(name.EndsWith(endingName)) {
				return name.Substring(0, name.Length - endingName.Length);
			}
			int index = name.IndexOf(@"_");
			if(index > 0) {
				return name.Substring(0, index);
			}
			return null;
		}

		/// <summary>
		/// Two profiles that Equals accepts have the same server and user, and therefore the same
		/// Name and hash. The converse does not hold, because Name ignores case and spaces.
		/// </summary>
		public override int GetHashCode() {
			return HashHelper.GetHashCode(Name);
		}
		public override bool  Equals(object obj) {
 			 if(obj == null) {
				return false;
			}
			 if (((object)this) == obj) { //reference equals
				return true;
			}
			var other = obj as SyncProfileInfo;
			return (other != null) && Equals(other);
		}
		public bool Equals(SyncProfileInfo other) {
			 if(other == null) {
				return false;
			}
			if(((object)this) == (object)other) {
				return true;
			}
			// The string comparisons are ordinal and case-sensitive, and the clear Password takes
			// no part.
			return other.UserName == UserName
				&& other.SyncServerName == SyncServerName
				&& other.EncryptedPassword == EncryptedPassword
				&& other.Encrypted2Password == Encrypted2Password;
		}
		object IDeepCloneable.DeepClone() {
			return DeepClone();
		}
		#region IDeepCloneable<SyncProfileInfo> Membri di
		public SyncProfileInfo DeepClone() {
			return new SyncProfileInfo() {
				SyncServerName = SyncServerName,
				UserName = UserName,
				Password = Password,
				EncryptedPassword = EncryptedPassword,
				Encrypted2Password = Encrypted2Password
			};
		}
		#endregion

		#region IXmlSerializable Membri di
		public XmlSchema GetSchema() {
			return null;
		}
		/// <summary>
		/// Expects the child elements in the order SyncServerName, UserName, Password,
		/// EncryptedPassword, Encrypted2Password. Each element is optional, but one that is out of
		/// order is skipped. A property whose element is absent keeps its current value.
		/// </summary>
		public void ReadXml(XmlReader reader) {
			reader.Read();
			if(reader.Name == @"SyncServerName") {
				SyncServerName = reader.ReadElementString(@"SyncServerName");
			}
			if(reader.Name == @"UserName") {
				UserName = reader.ReadElementString(@"UserName");
			}
			if(reader.Name == @"Password") {
				Password = reader.ReadElementString(@"Password");
			}
			if(reader.Name == @"EncryptedPassword") {
				EncryptedPassword = reader.ReadElementString(@"EncryptedPassword");
			}
			if(reader.Name == @"Encrypted2Password") {
				Encrypted2Password = reader.ReadElementString(@"Encrypted2Password");
			}
		}
		/// <summary>
		/// The clear-text password is not written: a typed one without an encrypted form is kept
		/// as its MD5 hash, the form the sync sends, and the Password element holds the mask.
		/// </summary>
		public void WriteXml(XmlWriter writer) {
			bool clearText = string.IsNullOrEmpty(EncryptedPassword) && string.IsNullOrEmpty(Encrypted2Password) && !string.IsNullOrEmpty(Password);
			writer.WriteElementString(@"SyncServerName", SyncServerName);
			writer.WriteElementString(@"UserName", UserName);
			writer.WriteElementString(@"Password", string.IsNullOrEmpty(Password) ? Password : FakePassword);
			writer.WriteElementString(@"EncryptedPassword", clearText ? CryptEngine.GetMD5Hash(Password) : EncryptedPassword);
			writer.WriteElementString(@"Encrypted2Password", Encrypted2Password);
		}
		#endregion
	}
}
