namespace Fenrovo.Taltedex.Presenters.Properties {
    internal partial class Resources {
        public Resources() {
        }

        /// <summary>
        ///   Returns a string similar to Informaţii document.
        /// </summary>
        public static string StockDocumentDetails_Title {
            get {
                return ResourceManager.GetString("StockDocumentDetails_Title", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns a string similar to Se va anula şi documentul de descărcare generat pentru cererea de marfă.
        ///Continuaţi?.
        /// </summary>
        public static string StockDocuments_ConfirmCancelStockDocument {
            get {
                return ResourceManager.GetString("StockDocuments_ConfirmCancelStockDocument", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns a string similar to Stergere document descărcare?.
        /// </summary>
        public static string StockDocuments_ConfirmDeleteStockDocument {
            get {
                return ResourceManager.GetString("StockDocuments_ConfirmDeleteStockDocument", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns a string similar to Ştergere cerere ?.
        /// </summary>
        public static string StockDocuments_ConfirmDeleteStockRequest {
            get {
                return ResourceManager.GetString("StockDocuments_ConfirmDeleteStockRequest", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns a string similar to Confirmaţi încărcarea tuturor articolelor?.
        /// </summary>
        public static string StockDocuments_ConfirmLoadAllStock {
            get {
                return ResourceManager.GetString("StockDocuments_ConfirmLoadAllStock", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns a string similar to Confirmaţi încărcarea stocului?.
        /// </summary>
        public static string StockDocuments_ConfirmLoadStock {
            get {
                return ResourceManager.GetString("StockDocuments_ConfirmLoadStock", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns a string similar to Confirmaţi generarea documentului de descărcare?.
        /// </summary>
        public static string StockDocuments_ConfirmPrintStockDocument {
            get {
                return ResourceManager.GetString("StockDocuments_ConfirmPrintStockDocument", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns a string similar to Continuaţi reîncărcarea stocului vânzătorului?.
        /// </summary>
        public static string StockDocuments_ConfirmReprintStockDocument {
            get {
                return ResourceManager.GetString("StockDocuments_ConfirmReprintStockDocument", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns a string similar to Stocul vânzătorului este gol!.
        /// </summary>
        public static string StockDocuments_EmptyEmployeeStock {
            get {
                return ResourceManager.GetString("StockDocuments_EmptyEmployeeStock", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns a string similar to Exp..
        /// </summary>
        public static string StockDocuments_ExpirationDate {
            get {
                return ResourceManager.GetString("StockDocuments_ExpirationDate", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns a string similar to Filtrare documente.
        /// </summary>
        public static string StockDocuments_FilterTitle {
            get {
                return ResourceManager.GetString("StockDocuments_FilterTitle", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns a string similar to Categoria aste activă cu {0}.
        /// </summary>
        public static string StockDocuments_InvalidDamaged {
            get {
                return ResourceManager.GetString("StockDocuments_InvalidDamaged", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns a string similar to Împerecherea cantităţilor nu este admisă ! Produsul {0} nu are cantiatea completată.
        /// </summary>
        public static string StockDocuments_InvalidQuantity {
            get {
                return ResourceManager.GetString("StockDocuments_InvalidQuantity", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns a string similar to Încărcare de la Magazin.
        /// </summary>
        public static string StockDocuments_Load {
            get {
                return ResourceManager.GetString("StockDocuments_Load", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns a string similar to Încărcare Totală.
        /// </summary>
        public static string StockDocuments_LoadAll {
            get {
                return ResourceManager.GetString("StockDocuments_LoadAll", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns a string similar to Vânzător încărcat.
        /// </summary>
        public static string StockDocuments_Loaded {
            get {
                return ResourceManager.GetString("StockDocuments_Loaded", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns a string similar to Încărcare în curs ...
        /// </summary>
        public static string StockDocuments_Loading {
            get {
                return ResourceManager.GetString("StockDocuments_Loading", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns a string similar to Comentariul este obligatoriu pentru artcolele !.
        /// </summary>
        public static string StockDocuments_MandatoryComment {
            get {
                return ResourceManager.GetString("StockDocuments_MandatoryComment", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns a string similar to Ajustare Stoc.
        /// </summary>
        public static string StockDocuments_NewStockAdjustment {
            get {
                return ResourceManager.GetString("StockDocuments_NewStockAdjustment", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns a string similar to Cerere Magazin.
        /// </summary>
        public static string StockDocuments_NewStockRequest {
            get {
                return ResourceManager.GetString("StockDocuments_NewStockRequest", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns a string similar to Descărcare Parţială.
        /// </summary>
        public static string StockDocuments_NewStockUnload {
            get {
                return ResourceManager.GetString("StockDocuments_NewStockUnload", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns a string similar to Nu este permisă descărcarea totală cât timp există facturi necofirmate.
        ///Continuaţi ?.
        /// </summary>
        public static string StockDocuments_PendingSalesTotalUnloadWarning {
            get {
                return ResourceManager.GetString("StockDocuments_PendingSalesTotalUnloadWarning", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns a string similar to Nu este permisă încărcarea magazină cât timp există facturi de vânzare necofirmate.
        ///Continuaţi ?.
        /// </summary>
        public static string StockDocuments_PendingSalesWarning {
            get {
                return ResourceManager.GetString("StockDocuments_PendingSalesWarning", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns a string similar to Pre-vizualizare cerere magazin.
        /// </summary>
        public static string StockDocuments_PreviewRequest {
            get {
                return ResourceManager.GetString("StockDocuments_PreviewRequest", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns a string similar to Generarea documentului nu este posibilă deoarece nu are detalii !.
        /// </summary>
        public static string StockDocuments_StockAdjustmentWithoutDetails {
            get {
                return ResourceManager.GetString("StockDocuments_StockAdjustmentWithoutDetails", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns a string similar to Aviz de încărcare standard.
        /// </summary>
        public static string StockDocuments_StockNotes {
            get {
                return ResourceManager.GetString("StockDocuments_StockNotes", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns a string similar to Tipărirea cererii de marfă nu este posibilă deoarece nu are detalii!.
        /// </summary>
        public static string StockDocuments_StockRequestWithoutDetails {
            get {
                return ResourceManager.GetString("StockDocuments_StockRequestWithoutDetails", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns a string similar to Tipărirea avizului nu este posibilă deoarece nu are detalii!.
        /// </summary>
        public static string StockDocuments_UnloadingNoteWithoutDetails {
            get {
                return ResourceManager.GetString("StockDocuments_UnloadingNoteWithoutDetails", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns a string similar to Tip Descărcare.
        /// </summary>
        public static string StockDocuments_UnloadType {
            get {
                return ResourceManager.GetString("StockDocuments_UnloadType", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns a string similar to Avertisment !.
        /// </summary>
        public static string StockDocuments_Warning {
            get {
                return ResourceManager.GetString("StockDocuments_Warning", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns a string similar to Grup.
        /// </summary>
        public static string StockRequest_FilterAggregate {
            get {
                return ResourceManager.GetString("StockRequest_FilterAggregate", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns a string similar to Perioadă.
        /// </summary>
        public static string StockRequest_FilterPeriod {
            get {
                return ResourceManager.GetString("StockRequest_FilterPeriod", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns a string similar to Generare propunere magazin.
        /// </summary>
        public static string StockRequest_GenerateProposal {
            get {
                return ResourceManager.GetString("StockRequest_GenerateProposal", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns a string similar to Cerere proiectată.
        /// </summary>
        public static string StockRequest_ProposalTitle {
            get {
                return ResourceManager.GetString("StockRequest_ProposalTitle", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns a string similar to Informaţii cerere.
        /// </summary>
        public static string StockRequestDetails_Title {
            get {
                return ResourceManager.GetString("StockRequestDetails_Title", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns a string similar to Sondaje.
        /// </summary>
        public static string Surveys_FillSurveyViewTitle {
            get {
                return ResourceManager.GetString("Surveys_FillSurveyViewTitle", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns a string similar to Sondaj general.
        /// </summary>
        public static string Surveys_GeneralSurvey {
            get {
                return ResourceManager.GetString("Surveys_GeneralSurvey", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns a string similar to Sondaj cu privire la ambalajele produselor.
        /// </summary>
        public static string Surveys_PackagingSurvey {
            get {
                return ResourceManager.GetString("Surveys_PackagingSurvey", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns a string similar to Sondaj cu privire la preţuri.
        /// </summary>
        public static string Surveys_PriceSurvey {
            get {
                return ResourceManager.GetString("Surveys_PriceSurvey", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns a string similar to Sondaj cu privire la stocuri.
        /// </summary>
        public static string Surveys_StockSurvey {
            get {
                return ResourceManager.GetString("Surveys_StockSurvey", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns a string similar to Produse.
        /// </summary>
        public static string Surveys_TabProducts {
            get {
                return ResourceManager.GetString("Surveys_TabProducts", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns a string similar to Întrebări.
        /// </summary>
        public static string Surveys_TabQuestions {
            get {
                return ResourceManager.GetString("Surveys_TabQuestions", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns a string similar to Backup nu a fost găsit.
        /// </summary>
        public static string Synchronization_BackupNotFound {
            get {
                return ResourceManager.GetString("Synchronization_BackupNotFound", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns a string similar to Sincronizare.
        /// </summary>
        public static string Synchronization_Caption {
            get {
                return ResourceManager.GetString("Synchronization_Caption", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns a string similar to Confirmaţi ştergerea bazei de date?.
        /// </summary>
        public static string Synchronization_ConfirmDeleteDatabase {
            get {
                return ResourceManager.GetString("Synchronization_ConfirmDeleteDatabase", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns a string similar to Confirmaţi ştrgerea bazei de date şi a pozelor?.
        /// </summary>
        public static string Synchronization_ConfirmDeleteDatabaseAndPictures {
            get {
                return ResourceManager.GetString("Synchronization_ConfirmDeleteDatabaseAndPictures", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns a string similar to Baza de date este coruptă!.
        ///Aveţi posibilitatea de a restaura o copie de siguranţă si de a retrimite datele către server sau puteţi relua de la zero sincronizările anterioare.
        ///Daca alegeţi a doua variantă toate informaţiile din călătoriile efectuate anterior se vor pierde..
        /// </summary>
        public static string Synchronization_CorruptedDB {
            get {
                return ResourceManager.GetString("Synchronization_CorruptedDB", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns a string similar to Baza de date a fost ştearsă cu succes!.
        /// </summary>
        public static string Synchronization_DatabaseDeletedMessage {
            get {
                return ResourceManager.GetString("Synchronization_DatabaseDeletedMessage", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns a string similar to Confirmaţi ştergerea bazei de date?.
        /// </summary>
        public static string Synchronization_DeleteCurrentProfileConfirmation {
            get {
                return ResourceManager.GetString("Synchronization_DeleteCurrentProfileConfirmation", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns a string similar to Editare profil.
        /// </summary>
        public static string Synchronization_EditProfileCaption {
            get {
                return ResourceManager.GetString("Synchronization_EditProfileCaption", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns a string similar to Sincronizarea nu a reuşit să finalizeze operaţiunile. Vă rugăm să contactaţi departamentul IT sau echipa de suport tehnic pentru asistenţă suplimentară. 
        ///S-a exportat pe cardul extern un fisier de loguri, trimiteţi-l specialiştilor pentru a căuta o rezolvare.
        ///.
        /// </summary>
        public static string Synchronization_ErrorLogExported {
            get {
                return ResourceManager.GetString("Synchronization_ErrorLogExported", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns a string similar to Eroare trimitere bază de date.
        /// </summary>
        public static string Synchronization_ErrorSendDB {
            get {
                return ResourceManager.GetString("Synchronization_ErrorSendDB", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns a string similar to Serverul indicat nu a răspuns. Vă rugăm să verificaţi configurările de sincronizare sau conexiunea la reţea..
        /// </summary>
        public static string Synchronization_ErrorUrlNotReachable {
            get {
                return ResourceManager.GetString("Synchronization_ErrorUrlNotReachable", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns a string similar to Confirmaţi aducerea în dispozitiv a noi informaţii (produse, clienţi, oferte, sondaje, ...)?.
        /// </summary>
        public static string Synchronization_GetInfoConfirmation {
            get {
                return ResourceManager.GetString("Synchronization_GetInfoConfirmation", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns a string similar to Denumirea este obligatorie!.
        /// </summary>
        public static string Synchronization_MandatoryServerName {
            get {
                return ResourceManager.GetString("Synchronization_MandatoryServerName", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns a string similar to Adresa serverului de sincronizare este obligatorie!.
        /// </summary>
        public static string Synchronization_MandatoryServerUrl {
            get {
                return ResourceManager.GetString("Synchronization_MandatoryServerUrl", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns a string similar to UserName este obligatoriu!.
        /// </summary>
        public static string Synchronization_MandatoryUserName {
            get {
                return ResourceManager.GetString("Synchronization_MandatoryUserName", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns a string similar to Nu s-au efectuat sincronizări de date în ultima zi. 
        ///Se recomandă să efectuaţi o sincronizare completă.
        ///.
        /// </summary>
        public static string Synchronization_NeedSyncDataOnceDay {
            get {
                return ResourceManager.GetString("Synchronization_NeedSyncDataOnceDay", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns a string similar to Comenzi de vânzare .
        /// </summary>
        public static string Synchronization_NeedSyncOrders {
            get {
                return ResourceManager.GetString("Synchronization_NeedSyncOrders", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns a string similar to Nu s-au efectuat sincronizări de poze în ultima zi. 
        ///Se recomandă să efectuaţi o sincronizare completă.
        /// </summary>
        public static string Synchronization_NeedSyncPhotosOnceDay {
            get {
                return ResourceManager.GetString("Synchronization_NeedSyncPhotosOnceDay", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns a string similar to Bonuri de vânzare .
        /// </summary>
        public static string Synchronization_NeedSyncReceipts {
            get {
                return ResourceManager.GetString("Synchronization_NeedSyncReceipts", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns a string similar to Facturi de vânzare.
        /// </summary>
        public static string Synchronization_NeedSyncSales {
            get {
                return ResourceManager.GetString("Synchronization_NeedSyncSales", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns a string similar to Vă rugăm să ne informaţi şi să nu faceţi o nouă sincronizare până nu reveniţi cu un răspuns.
        ///Există următoarele documente care trebuiesc exportate:\n .
        /// </summary>
        public static string Synchronization_PrepareLocalDatabase {
            get {
                return ResourceManager.GetString("Synchronization_PrepareLocalDatabase", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns a string similar to Restaurarea nu a reuşit!.
        /// </summary>
        public static string Synchronization_RestoreFailed {
            get {
                return ResourceManager.GetString("Synchronization_RestoreFailed", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns a string similar to Restaurarea a fost efectuată cu succes!.
        /// </summary>
        public static string Synchronization_RestoreSuccess {
            get {
                return ResourceManager.GetString("Synchronization_RestoreSuccess", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns a string similar to Confirmaţi trimiterea informaţiilor le server?.
        /// </summary>
        public static string Synchronization_SendInfoConfirmation {
            get {
                return ResourceManager.GetString("Synchronization_SendInfoConfirmation", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns a string similar to Sincronizarea s-a efectuat cu succes!.
        /// </summary>
        public static string Synchronization_SyncFinishedSuccessfully {
            get {
                return ResourceManager.GetString("Synchronization_SyncFinishedSuccessfully", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns a string similar to Sincronizarea finalizată cu erori!.
        /// </summary>
        public static string Synchronization_SyncUnsuccessfull {
            get {
                return ResourceManager.GetString("Synchronization_SyncUnsuccessfull", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns a string similar to Confirmare actualizare setari sincronizare.
        /// </summary>
        public static string SynchronizationConfig_ComfirmUpdateSettings {
            get {
                return ResourceManager.GetString("SynchronizationConfig_ComfirmUpdateSettings", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns a string similar to Eroare ştergere profil synchronizare.
        /// </summary>
        public static string SynchronizationConfig_ErrorDeleteProfile {
            get {
                return ResourceManager.GetString("SynchronizationConfig_ErrorDeleteProfile", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns a string similar to Eroare editare parametrii synchronizare.
        /// </summary>
        public static string SynchronizationConfig_ErrorEditProfile {
            get {
                return ResourceManager.GetString("SynchronizationConfig_ErrorEditProfile", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns a string similar to Baza de date nu a fost ştearsă!.
        /// </summary>
        public static string SynchronizationConfig_ErrorExistsDatabase {
            get {
                return ResourceManager.GetString("SynchronizationConfig_ErrorExistsDatabase", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns a string similar to Eroare profil nou.
        /// </summary>
        public static string SynchronizationConfig_ErrorNewProfile {
            get {
                return ResourceManager.GetString("SynchronizationConfig_ErrorNewProfile", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns a string similar to Aţi atins limita permisă pentru numărul de profile de sincronizare!. 
        ///Numărul maxim de profile este {0}.
        ///.
        /// </summary>
        public static string SynchronizationConfig_ErrorTooManyProfiles {
            get {
                return ResourceManager.GetString("SynchronizationConfig_ErrorTooManyProfiles", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns a string similar to Nu a fost găsit nici un fişier de configurare.
        /// </summary>
        public static string SynchronizationConfig_NotFoundSettings {
            get {
                return ResourceManager.GetString("SynchronizationConfig_NotFoundSettings", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns a string similar to Profilul anterior este recuperat.
        /// </summary>
        public static string SynchronizationConfig_RecoveryProfile {
            get {
                return ResourceManager.GetString("SynchronizationConfig_RecoveryProfile", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns a string similar to Confirmare actualizare setari sincronizare.
        /// </summary>
        public static string SynchronizationConfig_UpdatedSettings {
            get {
                return ResourceManager.GetString("SynchronizationConfig_UpdatedSettings", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns a string similar to Realizat.
        /// </summary>
        public static string Targets_Achieved {
            get {
                return ResourceManager.GetString("Targets_Achieved", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns a string similar to Realizat pe perioadă {0:n2} %.
        /// </summary>
        public static string Targets_AchievedPercent {
            get {
                return ResourceManager.GetString("Targets_AchievedPercent", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns a string similar to Afișează toţi clienţii.
        /// </summary>
        public static string Targets_AllCustomers {
            get {
                return ResourceManager.GetString("Targets_AllCustomers", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns a string similar to Grafic.
        /// </summary>
        public static string Targets_Chart {
            get {
                return ResourceManager.GetString("Targets_Chart", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns a string similar to Realizat astăzi.
        /// </summary>
        public static string Targets_DailyAchieved {
            get {
                return ResourceManager.GetString("Targets_DailyAchieved", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns a string similar to Realizat astăzi {0:n2} %.
        /// </summary>
        public static string Targets_DailyAchievedPercent {
            get {
                return ResourceManager.GetString("Targets_DailyAchievedPercent", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns a string similar to Ţintă zi.
        /// </summary>
        public static string Targets_DailyTarget {
            get {
                return ResourceManager.GetString("Targets_DailyTarget", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns a string similar to Detaliu.
        /// </summary>
        public static string Targets_Details {
            get {
                return ResourceManager.GetString("Targets_Details", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns a string similar to Informaţii ţintă.
        /// </summary>
        public static string Targets_DetailsCaption {
            get {
                return ResourceManager.GetString("Targets_DetailsCaption", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns a string similar to Sfârşit.
        /// </summary>
        public static string Targets_EndDate {
            get {
                return ResourceManager.GetString("Targets_EndDate", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns a string similar to Zile lipsă de vânzare.
        /// </summary>
        public static string Targets_MissingSaleDays {
            get {
                return ResourceManager.GetString("Targets_MissingSaleDays", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns a string similar to Produse cumulate de la debut.
        /// </summary>
        public static string Targets_ProductsSold {
            get {
                return ResourceManager.GetString("Targets_ProductsSold", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns a string similar to Rest.
        /// </summary>
        public static string Targets_Remaining {
            get {
                return ResourceManager.GetString("Targets_Remaining", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns a string similar to Afișează toţi clienţii cu expresia .
        /// </summary>
        public static string Targets_ShowAllExpressionCustomers {
            get {
                return ResourceManager.GetString("Targets_ShowAllExpressionCustomers", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns a string similar to Debut.
        /// </summary>
        public static string Targets_StartDate {
            get {
                return ResourceManager.GetString("Targets_StartDate", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns a string similar to Ţintă.
        /// </summary>
        public static string Targets_Target {
            get {
                return ResourceManager.GetString("Targets_Target", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns a string similar to Ţinte.
        /// </summary>
        public static string Targets_TargetPlural {
            get {
                return ResourceManager.GetString("Targets_TargetPlural", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns a string similar to Top.
        /// </summary>
        public static string Targets_Top {
            get {
                return ResourceManager.GetString("Targets_Top", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns a string similar to Exclude Anulate.
        /// </summary>
        public static string Totals_ExcludeInvalidated {
            get {
                return ResourceManager.GetString("Totals_ExcludeInvalidated", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns a string similar to Baza de date a fost sincronizată cu succes.
        ///Depozitul alocat vânzătorului nu are preţuri asociate !.
        /// </summary>
        public static string UnknownContext_DepotWithoutPrices {
            get {
                return ResourceManager.GetString("UnknownContext_DepotWithoutPrices", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns a string similar to Baza de date a fost sincronizată cu aşocierea unui cont de bancă inactiv.
        ///Vă rugăm să informaţi departamentul IT pentru remedierea problemei.
        ///Detalii:\n.
        /// </summary>
        public static string UnknownContext_InactiveBank {
            get {
                return ResourceManager.GetString("UnknownContext_InactiveBank", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns a string similar to Baza de date a fost sincronizată cu aşocierea unui depozit inactiv.
        ///Vă rugăm să informaţi departamentul IT pentru remedierea problemei.
        ///Detalii:\n.
        /// </summary>
        public static string UnknownContext_InactiveDepot {
            get {
                return ResourceManager.GetString("UnknownContext_InactiveDepot", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns a string similar to Baza de date a fost sincronizată cu aşocierea unui mod de plată inactiv.
        ///Vă rugăm să informaţi departamentul IT pentru remedierea problemei.
        ///Detalii:\n.
        /// </summary>
        public static string UnknownContext_InactivePaymentMode {
            get {
                return ResourceManager.GetString("UnknownContext_InactivePaymentMode", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns a string similar to Baza de date a fost sincronizată cu aşocierea unui cont de bancă inexistent.
        ///Vă rugăm să informaţi departamentul IT pentru remedierea problemei.
        ///Detalii:\n.
        /// </summary>
        public static string UnknownContext_MissingBankInfo {
            get {
                return ResourceManager.GetString("UnknownContext_MissingBankInfo", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns a string similar to Baza de date a fost sincronizată cu aşocierea unui client inexistent.
        ///Vă rugăm să informaţi departamentul IT pentru remedierea problemei.
        ///Detalii:\n.
        /// </summary>
        public static string UnknownContext_MissingCustomerInfo {
            get {
                return ResourceManager.GetString("UnknownContext_MissingCustomerInfo", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns a string similar to Baza de date a fost sincronizată cu aşocierea unui depozit inexistent.
        ///Vă rugăm să informaţi departamentul IT pentru remedierea problemei.
        ///Detalii:\n.
        /// </summary>
        public static string UnknownContext_MissingDepotInfo {
            get {
                return ResourceManager.GetString("UnknownContext_MissingDepotInfo", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns a string similar to Baza de date a fost sincronizată cu aşocierea unui discount inexistent.
        ///Vă rugăm să informaţi departamentul IT pentru remedierea problemei.
        ///Detalii:\n.
        /// </summary>
        public static string UnknownContext_MissingDiscountsInfo {
            get {
                return ResourceManager.GetString("UnknownContext_MissingDiscountsInfo", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns a string similar to Baza de date a fost sincronizată cu aşocierea unui produs inexistent.
        ///Vă rugăm să informaţi departamentul IT pentru remedierea problemei.
        ///Detalii:\n.
        /// </summary>
        public static string UnknownContext_MissingProductInfo {
            get {
                return ResourceManager.GetString("UnknownContext_MissingProductInfo", _resourceCulture);
            }
        }
        
        public static string UnknownContext_MissingPromotionInfo {
            get {
                return ResourceManager.GetString("UnknownContext_MissingPromotionInfo", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns a string similar to Referiţi-vă la depozitele de vânzare ale companiei din normele de muncă.
        /// </summary>
        public static string UnknownContext_UnassignedDepot {
            get {
                return ResourceManager.GetString("UnknownContext_UnassignedDepot", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns a string similar to Document {0}.
        /// </summary>
        public static string UnpaidDocument_Details {
            get {
                return ResourceManager.GetString("UnpaidDocument_Details", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns a string similar to Filtrare facturi.
        /// </summary>
        public static string UnpaidDocuments_FilterTitle {
            get {
                return ResourceManager.GetString("UnpaidDocuments_FilterTitle", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns a string similar to Vă rugăm să efectuaţi cel puţin o selcţie.
        /// </summary>
        public static string UnpaidInvoices_EmptySelectionWarning {
            get {
                return ResourceManager.GetString("UnpaidInvoices_EmptySelectionWarning", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns a string similar to Include ambalaje.
        /// </summary>
        public static string UnpaidInvoices_IncludePackagings {
            get {
                return ResourceManager.GetString("UnpaidInvoices_IncludePackagings", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns a string similar to Valoare ambal. neîncasate.
        /// </summary>
        public static string UnpaidInvoices_PackagingsUnpaidValue {
            get {
                return ResourceManager.GetString("UnpaidInvoices_PackagingsUnpaidValue", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns a string similar to Valoare ambal..
        /// </summary>
        public static string UnpaidInvoices_PackagingValue {
            get {
                return ResourceManager.GetString("UnpaidInvoices_PackagingValue", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns a string similar to Valoare produs neîncasat.
        /// </summary>
        public static string UnpaidInvoices_ProduceUnpaidValue {
            get {
                return ResourceManager.GetString("UnpaidInvoices_ProduceUnpaidValue", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns a string similar to Valoare produs..
        /// </summary>
        public static string UnpaidInvoices_ProduceValue {
            get {
                return ResourceManager.GetString("UnpaidInvoices_ProduceValue", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns a string similar to Reprez..
        /// </summary>
        public static string UnpaidInvoices_Route {
            get {
                return ResourceManager.GetString("UnpaidInvoices_Route", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns a string similar to Doar documentele scadente.
        /// </summary>
        public static string UnpaidInvoices_ShowOnlyOverdueInvoices {
            get {
                return ResourceManager.GetString("UnpaidInvoices_ShowOnlyOverdueInvoices", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns a string similar to Total numerar.
        /// </summary>
        public static string UnpaidInvoices_TotalCashValue {
            get {
                return ResourceManager.GetString("UnpaidInvoices_TotalCashValue", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns a string similar to Total nebifate.
        /// </summary>
        public static string UnpaidInvoices_TotalUnconfirmedValue {
            get {
                return ResourceManager.GetString("UnpaidInvoices_TotalUnconfirmedValue", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns a string similar to Valoare neîncasată.
        /// </summary>
        public static string UnpaidInvoices_TotalUnpaidValue {
            get {
                return ResourceManager.GetString("UnpaidInvoices_TotalUnpaidValue", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns a string similar to Valoarea trebuie să fie mai mare sau egală cu {0}..
        /// </summary>
        public static string ValidationMessages_GreaterThanRelation {
            get {
                return ResourceManager.GetString("ValidationMessages_GreaterThanRelation", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns a string similar to Valoarea introdusă are un format incorect..
        /// </summary>
        public static string ValidationMessages_InvalidArgumentValue {
            get {
                return ResourceManager.GetString("ValidationMessages_InvalidArgumentValue", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns a string similar to Lungimea valorii depăşeşte lungimea maximă admisă..
        /// </summary>
        public static string ValidationMessages_InvalidPropertyLength {
            get {
                return ResourceManager.GetString("ValidationMessages_InvalidPropertyLength", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns a string similar to Adresa specificată este invalidă..
        /// </summary>
        public static string ValidationMessages_InvalidUrl {
            get {
                return ResourceManager.GetString("ValidationMessages_InvalidUrl", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns a string similar to Valoarea trebuie să fie mai mică sau egală cu {0}..
        /// </summary>
        public static string ValidationMessages_LessThanRelation {
            get {
                return ResourceManager.GetString("ValidationMessages_LessThanRelation", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns a string similar to Valoarea necesită completarea câmpului{0}..
        /// </summary>
        public static string ValidationMessages_MandatoryField {
            get {
                return ResourceManager.GetString("ValidationMessages_MandatoryField", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns a string similar to Valoarea este nulă sau vidă..
        /// </summary>
        public static string ValidationMessages_NullOrEmptyString {
            get {
                return ResourceManager.GetString("ValidationMessages_NullOrEmptyString", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns a string similar to Valoarea trebuie sa fie mai mare sau egală cu {0} şi mai mică sau egală cu {1}..
        /// </summary>
        public static string ValidationMessages_RangeRelation {
            get {
                return ResourceManager.GetString("ValidationMessages_RangeRelation", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns a string similar to Finalizarea vizitei presupune adaugarea obligatorie a unei note.
        /// </summary>
        public static string Visit_MandatoryNote {
            get {
                return ResourceManager.GetString("Visit_MandatoryNote", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns a string similar to Există zile cu activităţi planficate. Zilele cu activităţi planificate au fost semnalate cu “__”
        ///Vă rugăm să selectaţi cel puţin o zi..
        /// </summary>
        public static string VisitDays_AtLeastOneDaySelection {
            get {
                return ResourceManager.GetString("VisitDays_AtLeastOneDaySelection", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns a string similar to Vă rugăm să selectaţi doar o zi..
        /// </summary>
        public static string VisitDays_MoreDaysSelection {
            get {
                return ResourceManager.GetString("VisitDays_MoreDaysSelection", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns a string similar to Vă rugăm să bifaţi cel puţin o zi..
        /// </summary>
        public static string VisitDays_NoDaySelection {
            get {
                return ResourceManager.GetString("VisitDays_NoDaySelection", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns a string similar to Nu se poate selecta ziua &quot;__&quot; deoarece sunt activităţi planificate..
        /// </summary>
        public static string VisitDays_OneDaySelection {
            get {
                return ResourceManager.GetString("VisitDays_OneDaySelection", _resourceCulture);
            }
        }

        private static readonly object _syncObject = new object();
    }
}
