/*
 * Keeps the device's local settings (locale ID, sync servers and profiles, the selected profile
 * name and user options) in one lazily created instance. The instance is persisted as JSON, and a
 * legacy XML format stays readable and writable through a hand-written IXmlSerializable mapping.
 * LoadJson and LoadXml replace the shared instance from files in the local application data
 * folder, SaveJson and SaveXml write the current instance back, and these methods share one static
 * lock with Instance. Profile helpers resolve the selected profile against its server, delete
 * profiles together with servers that are no longer used, and build per-profile document folders.
 * UpdateFrom copies options received as SettingsData into memory.
 */
namespace Fenrovo.Taltedex.Business.Common
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Xml;
    using System.Xml.Schema;
    using System.Xml.Serialization;
    using Model.Configuration;
    using Newtonsoft.Json;
    using Fenrovo.CompactFramework.IO;
    using Fenrovo.CompactFramework.Runtime;
    using Fenrovo.CompactFramework.Utils;

    public class LocalSettings
        : IXmlSerializable
    {
        #region Statics

        /// <summary>
        /// Set by ApplicationContext.LoadLocalSettings: reset to false at the start and set to true
        /// when the profile had to be recovered from the database.
        /// </summary>
        public static bool ProfileRecoverFromDB { get; set; } = false;

        /// <summary>
        /// Guards creation of the instance and every file load and save; loads replace _instance
        /// while holding it.
        /// </summary>
        private static readonly object _lockObject = new object();

        /// <summary>
        /// Legacy XML file name; both this file and the JSON file live directly in GetDataFolder.
        /// </summary>
        public const string FileName = "LocalSettings.xml";
        public const string JsonFileName = "TaltedexSettings.json";

        /// <summary>
        /// Fallback locale ID used by the constructor and the LCID setter; 0x409 is 1033 in
        /// decimal.
        /// </summary>
        public const int DefaultLCID = 0x409; // en-US
        public const byte LargeDataCounter = 10;

        internal static class Folders
        {
            public const string Logs = "Logs";

            public const string Multimedia = "Multimedia";
            public const string Pictures = "Pictures";
            public const string Pdf = "Pdf";
        }

        /// <summary>
        /// These names are the XML element names used by ReadXml and WriteXml, so renaming one
        /// means existing XML files no longer match it when read.
        /// </summary>
        public const string LCIDProperty = "LCID";
        public const string CurrentSyncProfileProperty = "CurrentSyncProfile";
        public const string UseSyncOnlineChangedProperty = "UseSyncOnlineChanged";
        public const string UseExitVisitConfirmationChangedProperty = "UseExitVisitConfirmationChanged";
        public const string SearchCustomersByAddressProperty = "SearchCustomersByAddress";
        public const string UseRecommendedProductsChangedProperty = "UseRecommendedProductsChanged";
        public const string HideProductsWithoutStockChangedProperty = "HideProductsWithoutStockChanged";
        public const string OperationActiveTotalProperty = "OperationActiveTotal";
        public const string OperationActiveTotalExtraProperty = "OperationActiveTotalExtra";

        public const string OperationTotalsCollapsedProperty = "OperationTotalsCollapsed";         
        public const string OperationGlobalDiscountsCollapsedProperty = "OperationGlobalDiscountsCollapsed";
        public const string OperationLineDiscountsCollapsedProperty = "OperationLineDiscountsCollapsed";

        public const string BluetoothNameProperty = "BluetoothName";
        public const string BluetoothAddressProperty = "BluetoothAddress";
        public const string UseRFIDBarcodeScannerProperty = "UseRFIDBarcodeScanner";

        /// <summary>
        /// Null until Instance, LoadJson or LoadXml sets it; HasInstance reports whether that has
        /// happened.
        /// </summary>
        private static LocalSettings _instance;

        #endregion

        #region Fields

        private int _lcid;

        #endregion

        #region Constructors

        /// <summary>
        /// Starting state both for a fresh instance and for XML deserialization: LCID 1033, empty
        /// server and profile lists, and the RFID option taken from the device.
        /// </summary>
        private LocalSettings()
        {
            _lcid = DefaultLCID;
            this.SyncServers = new List<SyncServerInfo>();
            this.SyncProfiles = new List<SyncProfileInfo>();
            this.UseRFIDBarcodeScanner = Device.Current.HasRFIDBarcodeScanner;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Reading this before any file is loaded creates an instance with constructor defaults,
        /// after which HasInstance returns true. A later LoadJson or LoadXml replaces that object,
        /// so references taken earlier keep pointing at the old one.
        /// </summary>
        public static LocalSettings Instance
        {
            get
            {
                if (_instance == null)
                {
                    lock (_lockObject)
                    {
                        if (_instance == null)
                        {
                            _instance = new LocalSettings();
                        }
                    }
                }
                return _instance;
            }
        }

        [JsonProperty]
        public int LCID
        {
            get { return _lcid; }
            // Zero or negative values fall back to DefaultLCID, so setting 0 or -5 stores 1033.
            set
            {
                if (value <= 0)
                {
                    value = DefaultLCID;
                }
                _lcid = value;
            }
        }

        public static bool HasInstance()
        {
            return _instance != null;
        }

        [JsonProperty]
        public string CurrentSyncProfile { get; set; }

        [JsonProperty]
        public List<SyncServerInfo> SyncServers { get; private set; }

        [JsonProperty]
        public List<SyncProfileInfo> SyncProfiles { get; private set; }

        [JsonProperty]
        public bool SearchCustomersByAddress { get; private set; }

        [JsonProperty]
        public bool UseSyncOnline { get; private set; }

        [JsonProperty]
        public bool UseExitVisitConfirmation { get; private set; }

        [JsonProperty]
        public bool UseRecommendedProducts { get; private set; }

        [JsonProperty]
        public bool HideProductsWithoutStock { get; private set; }

        /// <summary>
        /// UpdateFrom does not touch this flag or the other Changed flags below; they change only
        /// through their setters or when loaded from a file.
        /// </summary>
        [JsonProperty]
        internal bool UseSyncOnlineChanged { get; set; }

        [JsonProperty]
        internal bool UseExitVisitConfirmationChanged { get; set; }

        [JsonProperty]
        internal bool UseRecommendedProductsChanged { get; set; }

        [JsonProperty]
        internal bool HideProductsWithoutStockChanged { get; set; }

        [JsonProperty]
        public string OperationActiveTotal { get; set; }

        [JsonProperty]
        public string OperationActiveTotalExtra { get; set; }

        [JsonProperty]
        public bool OperationTotalsCollapsed { get; set; }

        [JsonProperty]
        public string BluetoothName { get; set; }

        [JsonProperty]
        public string BluetoothAddress { get; set; }

        [JsonProperty]
        public bool UseRFIDBarcodeScanner { get; set; }

        #endregion

        #region Methods

        public static void DeleteXml()
        {
            FileHelper.SafeDelete(Path.Combine(GetDataFolder(), FileName));
        }

        public static void DeleteJson()
        {
            FileHelper.SafeDelete(Path.Combine(GetDataFolder(), JsonFileName));
        }

        /// <summary>
        /// Does nothing when the file is absent, keeping any existing instance; otherwise
        /// XmlSerializer builds a new object through the constructor and ReadXml, and that object
        /// replaces the shared one.
        /// </summary>
        public static void LoadXml()
        {
            var filePath = Path.Combine(GetDataFolder(), FileName);

            if (File.Exists(filePath))
            {
                using (var stream = File.OpenRead(filePath))
                {
                    if (stream.Position > 0) stream.Position = 0;
                    var serializer = new XmlSerializer(typeof(LocalSettings));
                    lock (_lockObject)
                    {
                        _instance = serializer.Deserialize(stream) as LocalSettings;
                    }
                }
            }
        }

        public static bool ExistJsonSettings()
        {
            return File.Exists(Path.Combine(GetDataFolder(), JsonFileName));
        }

        public static bool ExistXmlSettings()
        {
            return File.Exists(Path.Combine(GetDataFolder(), FileName));
        }

        /// <summary>
        /// As with LoadXml, a missing file changes nothing; otherwise the file is read with a
        /// default Newtonsoft JsonSerializer, and the result replaces the shared instance while the
        /// lock is held.
        /// </summary>
        public static void LoadJson()
        {
            var filePath = Path.Combine(GetDataFolder(), JsonFileName);

            if (File.Exists(filePath))
            {
                lock (_lockObject)
                {
                    using (StreamReader sr = File.OpenText(filePath))
                    {
                        JsonSerializer serializer = new JsonSerializer();
                        _instance = (LocalSettings)serializer.Deserialize(sr, typeof(LocalSettings));
                    }
                }
            }
        }

        /// <summary>
        /// Writes the current instance and overwrites any earlier file, creating a default instance
        /// first if none exists. Instance takes the same lock again, which works because Monitor
        /// locks are reentrant.
        /// </summary>
        public static void SaveJson()
        {
            lock (_lockObject)
            {
                var path = Path.Combine(GetDataFolder(), JsonFileName);
                var instance = Instance;

                using (StreamWriter sr = File.CreateText(path))
                {
                    JsonSerializer serializer = new JsonSerializer();
                    serializer.Serialize(sr, instance);
                }
            }
        }

        /// <summary>
        /// Serializes through WriteXml; FileMode.Create truncates an existing file before it is
        /// written.
        /// </summary>
        public static void SaveXml()
        {
            var instance = Instance;
            lock (_lockObject)
            {
                using (var s = File.Open(Path.Combine(GetDataFolder(), FileName), FileMode.Create))
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(LocalSettings));
                    serializer.Serialize(s, instance);
                }
            }
        }

        internal static string GetApplicationFolder()
        {
            return Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
        }

        /// <summary>
        /// The settings files and the Profiles tree built by GetDocumentsFolder both sit under this
        /// local application data folder.
        /// </summary>
        internal static string GetDataFolder()
        {
            return Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
        }

        /// <summary>
        /// Builds GetDataFolder, then Profiles, then the selected profile name, then subfolder when
        /// given, creating each level when ensureExists is true. CurrentSyncProfile must be set
        /// because Path.Combine throws on a null part. For profile "Main" and subfolder Pictures
        /// the path ends in Profiles, Main, Pictures.
        /// </summary>
        internal static string GetDocumentsFolder(string subfolder = null, bool ensureExists = false)
        {
            var documentsFolder = Path.Combine(GetDataFolder(), "Profiles", Instance.CurrentSyncProfile);

            if (ensureExists)
            {
                FileHelper.EnsureDirectoryExists(documentsFolder);
            }

            if (!string.IsNullOrEmpty(subfolder))
            {
                documentsFolder = Path.Combine(documentsFolder, subfolder);

                if (ensureExists)
                {
                    FileHelper.EnsureDirectoryExists(documentsFolder);
                }
            }

            return documentsFolder;
        }

        /// <summary>
        /// Returns null when no profile is selected, when no profile has that name, or when the
        /// profile's server is no longer listed; with duplicate profile names the first match wins.
        /// </summary>
        public SyncProfileInfo GetCurrentSyncProfile()
        {
            if (string.IsNullOrEmpty(this.CurrentSyncProfile))
            {
                return null;
            }

            var syncProfile = this.SyncProfiles.Find(x => x.Name == this.CurrentSyncProfile);

            if (syncProfile != null
                && this.SyncServers.Exists(x => x.Name == syncProfile.SyncServerName) == false)
            {
                //the sync server for this profile doesn't exits any more so the profile is invalid
                syncProfile = null;
            }

            return syncProfile;
        }

        /// <summary>
        /// True only when the selected profile resolves to a server whose URL contains one of three
        /// fixed host strings; the first two are compared case-sensitively and the last one
        /// ignoring case. A missing profile, server name, server or URL gives false.
        /// </summary>
        public bool IsTestingTaltedex()
        {
            var currentProfile = this.GetCurrentSyncProfile();
            if (string.IsNullOrEmpty(currentProfile?.SyncServerName))
            {
                return false;
            }

            var syncServer = this.SyncServers.FirstOrDefault(x => x.Name == currentProfile.SyncServerName);
            if (syncServer?.Url == null)
            {
                return false;
            }

            return syncServer.Url.Contains("192.168.102.102") || syncServer.Url.Contains("192.168.103.54")
                || syncServer.Url.Contains("sync-test.example:8346", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Copies the options from SettingsData into memory only; LCID, profiles, servers and the
        /// Changed flags stay as they are, and nothing reaches disk until SaveJson or SaveXml runs.
        /// </summary>
        internal void UpdateFrom(SettingsData data)
        {
            this.SearchCustomersByAddress = data.SearchCustomersByAddress;
            this.UseSyncOnline = data.UseSyncOnline;
            this.UseExitVisitConfirmation = data.UseExitVisitConfirmation;
            this.UseRecommendedProducts = data.UseRecommendedProducts;
            this.HideProductsWithoutStock = data.HideProductsWithoutStock;
            this.BluetoothName = data.BluetoothName;
            this.BluetoothAddress = data.BluetoothAddress;
            this.UseRFIDBarcodeScanner = data.UseRFIDBarcodeScanner;
        }

        /// <summary>
        /// Removes the first profile with the given name, then removes its server if no remaining
        /// profile uses it. With profiles A and B on server S, deleting A keeps S, and deleting B
        /// afterwards removes S. An unknown name changes nothing, and the selected profile name is
        /// not cleared, so GetCurrentSyncProfile then returns null for a deleted selection.
        /// </summary>
        public void DeleteProfile(string profileName)
        {
            var profileInfo = this.SyncProfiles.Find(p => p.Name == profileName);
            if (profileInfo != null)
            {
                this.SyncProfiles.Remove(profileInfo);

                if (this.SyncProfiles.FirstOrDefault(p => p.SyncServerName == profileInfo.SyncServerName) == null)
                {
                    int indexToRemove = SyncServers.FindIndex(p => p.Name == profileInfo.SyncServerName);
                    if (indexToRemove >= 0)
                    {
                        SyncServers.RemoveAt(indexToRemove);
                    }
                }
            }
        }

        #region IXmlSerializable Members

        /// <summary>
        /// No schema is supplied; reading and writing go through ReadXml and WriteXml only.
        /// </summary>
        public XmlSchema GetSchema()
        {
            return null;
        }

        /// <summary>
        /// Reads elements in the fixed order that WriteXml writes them. Each optional element is
        /// consumed only when the reader is positioned on it, so an element missing from the file
        /// keeps its constructor default and the next test checks the same node. The first Read
        /// moves off the enclosing start element onto the next node.
        /// </summary>
        public void ReadXml(XmlReader reader)
        {
            reader.Read();
            // ReadElementString returns the text and advances past the element, which lets each
            // following test see the next element name.
            if (reader.Name == LocalSettings.LCIDProperty)
            {
                this.LCID = Convert.ToInt32(
                    reader.ReadElementString(LocalSettings.LCIDProperty));
            }

            if (reader.Name == LocalSettings.CurrentSyncProfileProperty)
            {
                this.CurrentSyncProfile = reader.ReadElementString(LocalSettings.CurrentSyncProfileProperty);
            }

            // Servers are read before profiles, matching WriteXml, and both are appended to the
            // empty lists the constructor created.
            this.SyncServers.AddRange(SerializationHelper.ReadXmlList<SyncServerInfo>(reader));
            this.SyncProfiles.AddRange(SerializationHelper.ReadXmlList<SyncProfileInfo>(reader));

            if (reader.Name == LocalSettings.SearchCustomersByAddressProperty)
            {
                this.SearchCustomersByAddress = Convert.ToBoolean(
                    reader.ReadElementString(LocalSettings.SearchCustomersByAddressProperty));
            }

            if (reader.Name == LocalSettings.UseSyncOnlineChangedProperty)
            {
                this.UseSyncOnlineChanged = Convert.ToBoolean(
                    reader.ReadElementString(LocalSettings.UseSyncOnlineChangedProperty));
            }
            if (reader.Name == LocalSettings.UseExitVisitConfirmationChangedProperty)
            {
                this.UseExitVisitConfirmationChanged = Convert.ToBoolean(
                    reader.ReadElementString(LocalSettings.UseExitVisitConfirmationChangedProperty));
            }
            if (reader.Name == LocalSettings.UseRecommendedProductsChangedProperty)
            {
                this.UseRecommendedProductsChanged = Convert.ToBoolean(
                    reader.ReadElementString(LocalSettings.UseRecommendedProductsChangedProperty));
            }
            if (reader.Name == LocalSettings.HideProductsWithoutStockChangedProperty)
            {
                this.HideProductsWithoutStockChanged = Convert.ToBoolean(
                    reader.ReadElementString(LocalSettings.HideProductsWithoutStockChangedProperty));
            }

            if (reader.Name == LocalSettings.OperationActiveTotalProperty)
            {
                this.OperationActiveTotal = reader.ReadElementString(LocalSettings.OperationActiveTotalProperty);
            }

            if (reader.Name == LocalSettings.OperationActiveTotalExtraProperty)
            {
                this.OperationActiveTotalExtra = reader.ReadElementString(LocalSettings.OperationActiveTotalExtraProperty);
            }

            if (reader.Name == LocalSettings.OperationTotalsCollapsedProperty)
            {
                // Convert.ToBoolean accepts the "True" and "False" text that bool.ToString
                // produces in WriteXml.
                this.OperationTotalsCollapsed = Convert.ToBoolean(
                    reader.ReadElementString(LocalSettings.OperationTotalsCollapsedProperty));
            }

            if (reader.Name == LocalSettings.BluetoothNameProperty)
            {
                this.BluetoothName = reader.ReadElementString(LocalSettings.BluetoothNameProperty);
            }
            if (reader.Name == LocalSettings.BluetoothAddressProperty)
            {
                this.BluetoothAddress = reader.ReadElementString(LocalSettings.BluetoothAddressProperty);
            }

            // Replaces the device-based default from the constructor only when this element is
            // present.
            if (reader.Name == LocalSettings.UseRFIDBarcodeScannerProperty)
            {
                this.UseRFIDBarcodeScanner = Convert.ToBoolean(reader.ReadElementString(LocalSettings.UseRFIDBarcodeScannerProperty));
            }
        }

        /// <summary>
        /// LCID is written with the invariant culture so its digits do not depend on the device
        /// culture; booleans are written as True or False.
        /// </summary>
        public void WriteXml(XmlWriter writer)
        {
            writer.WriteElementString(
                LocalSettings.LCIDProperty,
                this.LCID.ToString(CultureInfo.InvariantCulture));

            writer.WriteElementString(
                LocalSettings.CurrentSyncProfileProperty,
                this.CurrentSyncProfile);

            // The lists must stay between CurrentSyncProfile and SearchCustomersByAddress, because
            // ReadXml reads them at exactly that point.
            SerializationHelper.WriteXmlList<SyncServerInfo>(writer, "SyncServers", this.SyncServers);
            SerializationHelper.WriteXmlList<SyncProfileInfo>(writer, "SyncProfiles", this.SyncProfiles);

            writer.WriteElementString(
                LocalSettings.SearchCustomersByAddressProperty,
                this.SearchCustomersByAddress.ToString());

            writer.WriteElementString(
                LocalSettings.UseSyncOnlineChangedProperty,
                this.UseSyncOnlineChanged.ToString());

            writer.WriteElementString(
                LocalSettings.UseExitVisitConfirmationChangedProperty,
                this.UseExitVisitConfirmationChanged.ToString());

            writer.WriteElementString(
                LocalSettings.UseRecommendedProductsChangedProperty,
                this.UseRecommendedProductsChanged.ToString());

            writer.WriteElementString(
                LocalSettings.HideProductsWithoutStockChangedProperty,
                this.HideProductsWithoutStockChanged.ToString());

            writer.WriteElementString(
                LocalSettings.OperationActiveTotalProperty,
                this.OperationActiveTotal);

            writer.WriteElementString(
                LocalSettings.OperationActiveTotalExtraProperty,
                this.OperationActiveTotalExtra);

            writer.WriteElementString(
                LocalSettings.OperationTotalsCollapsedProperty,
                this.OperationTotalsCollapsed.ToString());


            writer.WriteElementString(
                LocalSettings.BluetoothNameProperty,
                this.BluetoothName);
            writer.WriteElementString(
                LocalSettings.BluetoothAddressProperty,
                this.BluetoothAddress);

            // Written last, so ReadXml looks for it right after BluetoothAddress.
            writer.WriteElementString(
                LocalSettings.UseRFIDBarcodeScannerProperty,
                UseRFIDBarcodeScanner.ToString());
        }

        #endregion

        #endregion
    }
}
