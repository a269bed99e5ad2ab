/*
 * Keeps a dictionary of photo file names for one customer's visit day, optionally per
 * questionnaire, and stores it as a JSON file in the documents Pictures folder. The load methods
 * build the file name from the ids and deserialize the file with Newtonsoft.Json. They keep the
 * result only when its ids and visit day match the request, and otherwise return a fresh empty
 * map. Callers fill Maps and pass the object to SaveToJsonFile, which writes the same file the
 * matching load overload reads.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Fenrovo.Taltedex.Business.Common;

namespace Fenrovo.Taltedex.Business.Model.Questionnaires.IR
{
    public class IRPhotoMap
    {
        /// <summary>
        /// Visit days are compared as this text: four-digit year, month and day with no separators.
        /// A stored map therefore matches only a request on the same calendar day, and the time of
        /// day is dropped.
        /// </summary>
        private const string StringDateFormat = "yyyyMMdd";

        /// <summary>
        /// The JSON deserializer uses this constructor, so Maps stays null when the file has no
        /// maps entry; the load methods treat that as invalid.
        /// </summary>
        public IRPhotoMap()
        {
        }

        public IRPhotoMap(int customerID, DateTime dateTime)
        {
            CustomerID = customerID;
            VisitDate = dateTime.ToString(StringDateFormat);
            Maps = new Dictionary<string, string>();
            // A null QuestionnaireID marks a customer-level map, which SaveToJsonFile writes to
            // the customer-only file.
            QuestionnaireID = null;
        }

        public IRPhotoMap(int customerID, DateTime dateTime, int questionnaireID)
        {
            CustomerID = customerID;
            VisitDate = dateTime.ToString(StringDateFormat);
            Maps = new Dictionary<string, string>();
            QuestionnaireID = questionnaireID;
        }

        #region Serialized Properties

        /// <summary>
        /// Newtonsoft.Json uses private setters on members marked [JsonProperty], so these values
        /// round-trip while staying read-only to callers.
        /// </summary>
        [JsonProperty]
        public int CustomerID { get; private set; }

        [JsonProperty]
        public string VisitDate { get; private set; }

        [JsonProperty]
        public int? QuestionnaireID { get; private set; }


        /// <summary>
        /// The dictionary containg the maps from the actual file name to the locol file name
        /// </summary>
        [JsonProperty]
        public Dictionary<string /* File Name in Folder */, string /* OriginalFile Name */> Maps { get; private set; }

        #endregion

        #region Private Methods

        private static string GetJsonFileName(int customerID)
        {
            return
                (
                    Path.Combine(
                        LocalSettings.GetDocumentsFolder("Pictures", true),
                        $"IRPhotoMapCustomer_{customerID}.data"
                    )
                );
        }

        /// <summary>
        /// Customer 42 with questionnaire 7 gives IRPhotoMapCustomer_42_7.data, kept apart from the
        /// customer-only IRPhotoMapCustomer_42.data.
        /// </summary>
        private static string GetJsonFileName(int customerID, int questionnaireID)
        {
            return
                (
                    Path.Combine(
                        LocalSettings.GetDocumentsFolder("Pictures", true),
                        $"IRPhotoMapCustomer_{customerID}_{questionnaireID}.data"
                    )
                );
        }

        #endregion

        #region Public Static Methods

        public static IRPhotoMap LoadFromJsonFile(int customerID, DateTime dateTime)
        {
            string visitDate = dateTime.ToString(StringDateFormat);
            string jsonFileName = GetJsonFileName(customerID);
            IRPhotoMap irPhotoMap = null;

            if (File.Exists(jsonFileName))
            {
                using (var fs = File.OpenText(jsonFileName))
                {
                    var jss = new JsonSerializer();
                    irPhotoMap = (IRPhotoMap)jss.Deserialize(fs, typeof(IRPhotoMap));

                    // A file from another day or customer, or one without maps, is dropped here
                    // and replaced below by an empty map. The old file stays on disk until the
                    // next save overwrites it.
                    if (irPhotoMap.CustomerID != customerID
                        || irPhotoMap.VisitDate != visitDate || irPhotoMap.Maps == null)
                    {
                        irPhotoMap = null;
                    }
                }
            }

            if (irPhotoMap == null)
            {
                irPhotoMap = new IRPhotoMap(customerID, dateTime);
            }

            return (irPhotoMap);
        }

        public static IRPhotoMap LoadFromJsonFile(int customerID, int questionnaireID, DateTime dateTime)
        {
            string visitDate = dateTime.ToString(StringDateFormat);
            string jsonFileName = GetJsonFileName(customerID, questionnaireID);
            IRPhotoMap irPhotoMap = null;

            if (File.Exists(jsonFileName))
            {
                using (var fs = File.OpenText(jsonFileName))
                {
                    var jss = new JsonSerializer();
                    irPhotoMap = (IRPhotoMap)jss.Deserialize(fs, typeof(IRPhotoMap));

                    // QuestionnaireID is an int? compared with an int, so a stored null never
                    // matches and also yields a fresh map.
                    if (irPhotoMap.CustomerID != customerID
                        || irPhotoMap.QuestionnaireID != questionnaireID
                        || irPhotoMap.VisitDate != visitDate || irPhotoMap.Maps == null)
                    {
                        irPhotoMap = null;
                    }
                }
            }

            if (irPhotoMap == null)
            {
                irPhotoMap = new IRPhotoMap(customerID, dateTime, questionnaireID);
            }

            return (irPhotoMap);
        }

        /// <summary>
        /// This writes the questionnaire-specific file for maps made with a questionnaire id, else the customer file.
        /// It overwrites the file and returns true or throws.
        /// </summary>
        public static bool SaveToJsonFile(IRPhotoMap photoMap)
        {
            // The target file depends on QuestionnaireID.HasValue, matching the load overload that
            // built the map, so a questionnaire map never lands in the customer file.
            using (var fs = File.CreateText(photoMap.QuestionnaireID.HasValue
                ? GetJsonFileName(photoMap.CustomerID, photoMap.QuestionnaireID.Value)
                : GetJsonFileName(photoMap.CustomerID)))
            {
                var jss = new JsonSerializer();
                jss.Serialize(fs, photoMap);
            }

            return (true);
        }

        #endregion
    }
}
