using System.Collections.Generic;

namespace Fenrovo.CompactFramework.Licensing
{
    /// <summary>
    /// A part of the application that is licensed as a whole. Code is its bit in the licence key.
    /// </summary>
    public interface IApplicationModule
    {
        string Name { get; }

        string FriendlyName { get; }

        uint Code { get; }

        IEnumerable<IApplicationFeature> Features { get; }
    }

    /// <summary>
    /// A feature inside a module, licensed on its own. Code is its bit in the licence key.
    /// </summary>
    public interface IApplicationFeature
    {
        string Name { get; }

        string FriendlyName { get; }

        uint Code { get; }

        IApplicationModule Module { get; }
    }

    /// <summary>
    /// Tells whether the licence covers a module or a feature.
    /// </summary>
    public interface ILicensingService
    {
        bool IsModuleLicensed(IApplicationModule module);

        bool IsFeatureLicensed(IApplicationFeature feature);
    }
}
