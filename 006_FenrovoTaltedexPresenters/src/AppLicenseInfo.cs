/*
 * Carries one entry of the license list: a module or feature name and whether it is a feature,
 * with ToString returning the name.
 */
using System;

namespace Fenrovo.Taltedex.Presenters
{
    public class AppLicenseInfo
    {
        public AppLicenseInfo(String name, Boolean isFeature = false)
        {
            Name      = name;
            IsFeature = isFeature;
        }
        
        public Boolean IsFeature { get; }
        
        public String  Name      { get; }

        public override String ToString()
        {
            return Name;
        }
    }
}
