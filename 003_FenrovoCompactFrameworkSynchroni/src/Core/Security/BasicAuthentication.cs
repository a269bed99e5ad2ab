using Fenrovo.CompactFramework.Synchronization.Protocol.HiveSync.Error;

namespace Fenrovo.CompactFramework.Synchronization.Core.Security
{
    /// <summary>
    /// Basic scheme: the payload carries the user name and the password as given.
    /// </summary>
    public class BasicAuthentication : Authentication
    {
        public BasicAuthentication(int codePage) : base(codePage)
        {
        }

        public override string getData(User user)
        {
            if (user == null)
                throw new RepresentationException("user is null");
            return Encode(user.Name, user.Password);
        }

        public override User getUser(string data)
        {
            return Decode(data);
        }
    }
}
