/*
 * Contract for configuration reads and writes: license, default locale and country, typed settings
 * and custom settings, permissions, passwords, custom attribute values and navigation items.
 */
using System.Collections.Generic;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Configuration;

namespace Fenrovo.Taltedex.Business.Interfaces {
    public interface IConfigurationManager {
        int GetLicenseKey();
        int GetDefaultLCID();
        Country GetDefaultCountry();
        /// <summary>
        /// The caller chooses T and no constraint limits it; the same holds for GetCustomSetting,
        /// UpdateSetting and GetSettingList.
        /// </summary>
        T GetSetting<T>(string settingName);
        T GetCustomSetting<T>(string settingName);
        void UpdateSetting<T>(string settingName, T value);
        IList<T> GetSettingList<T>(string settingName);
        /// <summary>
        /// Returns a short value for each permission name.
        /// </summary>
        IDictionary<string, short> GetPermissions();
        bool VerifyPassword(string password);
        void ChangePassword(string newPassword);
        /// <summary>
        /// Takes the sync profile together with a separate password string.
        /// </summary>
        void UpdateProfilePassword(SyncProfileInfo syncProfile, string onlySyncPassword);
        void UpdateCustomAttributesProperties();
        IDictionary<int, int> GetCustomAttributeValues(int attributeID);
        IDictionary<int, string> GetCustomTextAttributeValues(int attributeID, int expressionID);
        IList<NavigationItemInfo> GetNavigationItems(int[] navigationGroupIDs);
    }

}
