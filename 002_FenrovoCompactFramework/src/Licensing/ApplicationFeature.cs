/*
 * Describes one named feature tied to the application module that owns it, with a display name and
 * a numeric code that default to Name and 0.
 */
namespace Fenrovo.CompactFramework.Licensing
{
    public class ApplicationFeature : IApplicationFeature
    {
        /// <summary>
        /// Internal, so outside code gets features through ApplicationModule.CreateFeature.
        /// </summary>
        internal ApplicationFeature(IApplicationModule module, string name, string friendlyName = null, uint code = 0)
        {
            Guard.ArgumentNull(module, nameof(module));
            Guard.ArgumentNullOrEmpty(name, nameof(name));

            Module = module;
            Name = name;
            FriendlyName = friendlyName ?? name;
            Code = code;
        }

        public string Name { get; private set; }

        public string FriendlyName { get; private set; }

        public uint Code { get; private set; }

        public IApplicationModule Module { get; private set; }
    }
}
