namespace Fenrovo.CompactFramework.Synchronization.Core.Security
{
    /// <summary>
    /// The user presented to the server: a name and the password (or the digest that stands for it).
    /// </summary>
    public class User
    {
        private static readonly User _guest = new User("guest", string.Empty);

        private readonly string _name;
        private readonly string _password;

        public User(string name, string password)
        {
            _name = name;
            _password = password;
        }

        /// <summary>
        /// The user sent when no user name is configured.
        /// </summary>
        public static User Guest
        {
            get { return _guest; }
        }

        public string Name
        {
            get { return _name; }
        }

        public string Password
        {
            get { return _password; }
        }
    }
}
