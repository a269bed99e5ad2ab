using System;
using System.Security.Cryptography;
using Fenrovo.CompactFramework.Synchronization.Protocol.HiveSync.Error;

namespace Fenrovo.CompactFramework.Synchronization.Core.Security
{
    /// <summary>
    /// MD5 scheme: the payload carries the user name and the Base64 MD5 digest of "name:password",
    /// so the password itself never travels; the user read back holds the digest as its password.
    /// </summary>
    public class MD5Authentication : Authentication
    {
        public MD5Authentication(int codePage) : base(codePage)
        {
        }

        public override string getData(User user)
        {
            if (user == null)
                throw new RepresentationException("user is null");
            return Encode(user.Name, Digest(user.Name, user.Password));
        }

        public override User getUser(string data)
        {
            return Decode(data);
        }

        /// <summary>
        /// The Base64 MD5 digest of "name:password" in the code page.
        /// </summary>
        public string Digest(string name, string password)
        {
            using (MD5 md5 = MD5.Create())
            {
                byte[] hash = md5.ComputeHash(StringUtils.StringToASCIIArray(CodePage, (name ?? string.Empty) + ":" + (password ?? string.Empty)));
                return Convert.ToBase64String(hash);
            }
        }
    }
}
