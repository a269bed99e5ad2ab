/*
 * Decides whether modules and features are licensed by treating the configured key as a 32-bit
 * mask that must contain every bit of a code. A feature passes only if its module also passes. The
 * key is read once and cached in a static field shared by all instances until ResetLicenseKey
 * clears it.
 */
using System;
using Fenrovo.CompactFramework;
using Fenrovo.CompactFramework.Licensing;
using Fenrovo.Taltedex.Business.Interfaces;

namespace Fenrovo.Taltedex.Business.Services
{
    internal class LicensingService : ILicensingService
    {
        private readonly IConfigurationManager _configurationManager;
        private static uint? _licenseKey;

        public LicensingService(
            IConfigurationManager configurationManager)
        {
            _configurationManager = configurationManager;
        }

        public bool IsModuleLicensed(IApplicationModule module)
        {
            Guard.ArgumentNull(module, nameof(module));

            return Check(module.Code);
        }

        public bool IsFeatureLicensed(IApplicationFeature feature)
        {
            Guard.ArgumentNull(feature, nameof(feature));
            if (!IsModuleLicensed(feature.Module))
            {
                return false;
            }

            return Check(feature.Code);
        }

        private uint GetLicenseKey()
        {
            if (_licenseKey != null)
            {
                return _licenseKey.Value;
            }

            var code = _configurationManager.GetLicenseKey();
            // Going through Int32 keeps the signed bit pattern, so -1 becomes 0xFFFFFFFF.
            _licenseKey = BitConverter.ToUInt32(BitConverter.GetBytes(Convert.ToInt32(code)), 0);
            return _licenseKey.Value;
        }

        private bool Check(uint value)
        {
            // Code 0b0100 passes under key 0b0110, and code 0 always passes.
            return (GetLicenseKey() & value) ==
                   value;
        }

        internal static void ResetLicenseKey()
        {
            _licenseKey = null;
        }
    }
}
