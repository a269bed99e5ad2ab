/*
 * Supplies one cached named object per EmployeeType value, using the enum's integer as ID and a
 * display name taken from resources.
 */
using System;
using System.Data;
using Fenrovo.Taltedex.Business.Data;
using Fenrovo.Taltedex.Business.Properties;

namespace Fenrovo.Taltedex.Business.Model.Organization
{
    public class EmployeeTypeInfo : NamedBusinessObject<EmployeeTypeInfo>
    {
        protected EmployeeTypeInfo(EmployeeType employeeType) : base()
        {
            _id = Convert.ToInt32(employeeType);
            // The resource key joins a fixed prefix with the enum member name, so renaming a
            // member needs a matching resource entry.
            _name = Resources.ResourceManager.GetString(string.Format("EmployeeType_{0}", employeeType));
        }

        public static EmployeeTypeInfo GetByEmployeeType(EmployeeType employeeType)
        {
            EmployeeTypeInfo instance = GetFromCache(Convert.ToInt32(employeeType));
            if(instance == null)
            {
                instance= new EmployeeTypeInfo(employeeType);
                AddToCache(instance);
            }
            return instance;
        }
    }
}
