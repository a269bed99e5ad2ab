namespace Fenrovo.CompactFramework.Synchronization.Properties {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class Resources {
        
        public static class Names {
            public const string Resource_SyncError_ClientDeviceChanged = "SyncError_ClientDeviceChanged";
            public const string Resource_SyncError_InitSync = "SyncError_InitSync";
            public const string Resource_SyncError_InstallApplicationNotAllowed = "SyncError_InstallApplicationNotAllowed";
            public const string Resource_SyncError_InvalidUsernameOrPassword = "SyncError_InvalidUsernameOrPassword";
            public const string Resource_SyncError_ServerIsChanged = "SyncError_ServerIsChanged";
            public const string Resource_SyncError_UpdateClient = "SyncError_UpdateClient";
            public const string Resource_SyncMessage_CreateDataStructure = "SyncMessage_CreateDataStructure";
            public const string Resource_SyncMessage_CreateTable = "SyncMessage_CreateTable";
            public const string Resource_SyncMessage_FileUploaded = "SyncMessage_FileUploaded";
            public const string Resource_SyncMessage_GetApplication = "SyncMessage_GetApplication";
            public const string Resource_SyncMessage_GetFiles = "SyncMessage_GetFiles";
            public const string Resource_SyncMessage_GetItem = "SyncMessage_GetItem";
            public const string Resource_SyncMessage_GetServerData = "SyncMessage_GetServerData";
            public const string Resource_SyncMessage_Init = "SyncMessage_Init";
            public const string Resource_SyncMessage_PreparePutFile = "SyncMessage_PreparePutFile";
            public const string Resource_SyncMessage_PrepareSyncData = "SyncMessage_PrepareSyncData";
            public const string Resource_SyncMessage_PutClientData = "SyncMessage_PutClientData";
            public const string Resource_SyncMessage_PutFiles = "SyncMessage_PutFiles";
            public const string Resource_SyncMessage_PutItem = "SyncMessage_PutItem";
            public const string Resource_SyncMessage_SyncData = "SyncMessage_SyncData";
        }
        
        private static readonly object _syncObject = new object();
        
        private static volatile global::Fenrovo.CompactFramework.Localization.AndroidResourceManager _resourceManager;
        
        private static global::System.Globalization.CultureInfo _resourceCulture;
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((object.ReferenceEquals(_resourceManager, null))) {
                    lock (_syncObject) {
                        if ((object.ReferenceEquals(_resourceManager, null))) {
                            _resourceManager = new global::Fenrovo.CompactFramework.Localization.AndroidResourceManager("Fenrovo.CompactFramework.Synchronization.Properties.Resources", typeof(Resources).Assembly);
                        }
                    }
                }
                return _resourceManager;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return _resourceCulture;
            }
            set {
                _resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cliente non riconosciuto.
        /// </summary>
        public static string SyncError_ClientDeviceChanged {
            get {
                return ResourceManager.GetString("SyncError_ClientDeviceChanged", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Errore nel processo di inizializzazione.
        /// </summary>
        public static string SyncError_InitSync {
            get {
                return ResourceManager.GetString("SyncError_InitSync", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Installazione applicazione non autorizzata. Premere Ok per continuare l&apos;inizializzazione.\n\nPRIMA di premere Ok leggi il messaggio. 
        /// </summary>
        public static string SyncError_InstallApplicationNotAllowed {
            get {
                return ResourceManager.GetString("SyncError_InstallApplicationNotAllowed", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Dati di accesso errati.
        /// </summary>
        public static string SyncError_InvalidUsernameOrPassword {
            get {
                return ResourceManager.GetString("SyncError_InvalidUsernameOrPassword", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Server non riconosciuto.
        /// </summary>
        public static string SyncError_ServerIsChanged {
            get {
                return ResourceManager.GetString("SyncError_ServerIsChanged", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Aggiornamento applicazione non autorizzato. Premere Ok per continuare l&apos;inizializzazione.\n\nPRIMA di premere Ok leggi il messaggio. 
        /// </summary>
        public static string SyncError_UpdateClient {
            get {
                return ResourceManager.GetString("SyncError_UpdateClient", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Creazione della struttura dati.
        /// </summary>
        public static string SyncMessage_CreateDataStructure {
            get {
                return ResourceManager.GetString("SyncMessage_CreateDataStructure", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Creazione tabella.
        /// </summary>
        public static string SyncMessage_CreateTable {
            get {
                return ResourceManager.GetString("SyncMessage_CreateTable", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Aggiornamento file.
        /// </summary>
        public static string SyncMessage_FileUploaded {
            get {
                return ResourceManager.GetString("SyncMessage_FileUploaded", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ricerca aggiornamenti applicazione.
        /// </summary>
        public static string SyncMessage_GetApplication {
            get {
                return ResourceManager.GetString("SyncMessage_GetApplication", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ricerca file.
        /// </summary>
        public static string SyncMessage_GetFiles {
            get {
                return ResourceManager.GetString("SyncMessage_GetFiles", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ricezione elemento dati.
        /// </summary>
        public static string SyncMessage_GetItem {
            get {
                return ResourceManager.GetString("SyncMessage_GetItem", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ricezione dati dal server.
        /// </summary>
        public static string SyncMessage_GetServerData {
            get {
                return ResourceManager.GetString("SyncMessage_GetServerData", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Inizializzazione in corso.
        /// </summary>
        public static string SyncMessage_Init {
            get {
                return ResourceManager.GetString("SyncMessage_Init", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Preparazione aggiornamento file.
        /// </summary>
        public static string SyncMessage_PreparePutFile {
            get {
                return ResourceManager.GetString("SyncMessage_PreparePutFile", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Preparazione dati.
        /// </summary>
        public static string SyncMessage_PrepareSyncData {
            get {
                return ResourceManager.GetString("SyncMessage_PrepareSyncData", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Aggiornamento dati remoti.
        /// </summary>
        public static string SyncMessage_PutClientData {
            get {
                return ResourceManager.GetString("SyncMessage_PutClientData", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Aggiornamento file.
        /// </summary>
        public static string SyncMessage_PutFiles {
            get {
                return ResourceManager.GetString("SyncMessage_PutFiles", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Aggiornamento elemento dati.
        /// </summary>
        public static string SyncMessage_PutItem {
            get {
                return ResourceManager.GetString("SyncMessage_PutItem", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sincronizzazione dati in corso.
        /// </summary>
        public static string SyncMessage_SyncData {
            get {
                return ResourceManager.GetString("SyncMessage_SyncData", _resourceCulture);
            }
        }
    }
}
