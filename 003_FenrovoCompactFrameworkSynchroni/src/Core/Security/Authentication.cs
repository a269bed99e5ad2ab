using System;
using Fenrovo.CompactFramework.Synchronization.Protocol.HiveSync.Error;

namespace Fenrovo.CompactFramework.Synchronization.Core.Security
{
    /// <summary>
    /// An authentication scheme: turns a user into the credential payload sent in the message
    /// header, and reads the user back from a received payload. Text is converted with the code
    /// page given at construction.
    /// </summary>
    public abstract class Authentication
    {
        private readonly int _codePage;

        protected Authentication(int codePage)
        {
            _codePage = codePage;
        }

        public int CodePage
        {
            get { return _codePage; }
        }

        public abstract string getData(User user);

        public abstract User getUser(string data);

        /// <summary>
        /// Base64 of "name:secret" in the code page.
        /// </summary>
        protected string Encode(string name, string secret)
        {
            return Convert.ToBase64String(StringUtils.StringToASCIIArray(_codePage, (name ?? string.Empty) + ":" + (secret ?? string.Empty)));
        }

        /// <summary>
        /// Splits a payload made by Encode at its first colon.
        /// </summary>
        protected User Decode(string data)
        {
            if (string.IsNullOrEmpty(data))
                throw new RepresentationException("Empty credential data");
            string text;
            try
            {
                text = StringUtils.ASCIIArrayToString(_codePage, Convert.FromBase64String(data));
            }
            catch (FormatException e)
            {
                throw new RepresentationException("Invalid credential data: " + e.Message);
            }
            int i = text.IndexOf(':');
            if (i < 0)
                throw new RepresentationException("Invalid credential data");
            return new User(text.Substring(0, i), text.Substring(i + 1));
        }
    }
}
