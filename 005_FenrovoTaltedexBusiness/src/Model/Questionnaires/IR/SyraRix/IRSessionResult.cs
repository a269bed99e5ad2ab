/*
 * Represents one image-recognition session read from JSON: its status and counters, the outlet as
 * a customer id, and a list of per-photo results that each hold product results. After OnReadJson
 * fills it, BuildPhotoNoAndOrder numbers photos by scene, sorts them and shifts their grid
 * indices. MapToTaltedexProducts links each product result to catalogue products through a static
 * sorted map shared by all sessions until ClearProductMaps drops it. GetAllProductResults and
 * GetAllTaltedexProductResults flatten the photo results into cached sorted lists; the trained
 * list filters on Trained, so it must be built only after mapping, and neither cache notices later
 * changes.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Fenrovo.CompactFramework.Collections;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.Serialization;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Data;
using Fenrovo.Taltedex.Business.Model.Products;
using Fenrovo.Taltedex.Business.Model.Questionnaires.IR.SyraRix;

namespace Fenrovo.Taltedex.Business.Model.Questionnaires.IR.SyraRix
{
    public class IRSessionResult : TaltedexBusinessObject<IRSessionResult>
    {
        #region Fields
        String _sessionId;
        String _status;
        Int32? _deletedPhotoCount;
        Int32? _sceneCount;
        Int32? _photoCount;
        string _userID;
        string _visitID;
        /// <summary>
        /// A plain int, so a missing or unparsable OutletId leaves it 0 and CustomerID never
        /// returns null.
        /// </summary>
        Int32 _customerID;

        /// <summary>
        /// Raw JSON text of each object under results2, kept as strings rather than parsed.
        /// </summary>
        List<String> _jsonPhotos;
        List<IRPhotoResult> _photoResults;
        /// <summary>
        /// This and the next cache are filled on the first call to the matching Get method and
        /// never reset, so later reads or mapping do not reach them.
        /// </summary>
        List<IRProductResult> _allProductResults;
        List<IRProductResult> _allTrainedProductResults;
        Byte _maxPhotoNo;
        /// <summary>
        /// Static: one map, sorted for binary search, shared by every session until
        /// ClearProductMaps.
        /// </summary>
        static List<IRMap2Product> _mapToTaltedexProductID;
        #endregion

        #region Properties
        public override Int32 ID
        {
            get { return HashHelper.GetHashCode(_sessionId); }
        }

        public String SessionId
        {
            get { return _sessionId; }
        }

        public String Status
        {
            get { return _status; }
        }

        public String VisitId
        {
            get { return _visitID; }
        }

        public Int32? DeletedPhotoCount
        {
            get { return _deletedPhotoCount; }
        }

        public Int32? SceneCount
        {
            get { return _sceneCount; }
        }

        public Int32? PhotoCount
        {
            get { return _photoCount; }
        }

        public String UserId
        {
            get { return _userID; }
        }

        public Int32? CustomerID { get { return _customerID; } }

        /// <summary>
        /// The three status checks compare exact, case-sensitive strings; any other status, or
        /// none, makes all three false.
        /// </summary>
        public Boolean IsResultCompleted
        {
            get { return Status == "RESULT_OK"; }
        }

        public Boolean IsResultInProgress
        {
            get { return Status == "RESULT_INPROGRESS"; }
        }

        public Boolean IsResultEmpty
        {
            get { return Status == "RESULT_EMPTY"; }
        }

        public IList<IRPhotoResult> PhotoResults
        {
            get { return _photoResults; }
        }

        public Byte MaxPhotoNo
        {
            get { return _maxPhotoNo; }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Every call after the first returns the same list object, so a caller that changes it
        /// changes the cache.
        /// </summary>
        public List<IRProductResult> GetAllProductResults()
        {
            if (_allProductResults != null)
                return _allProductResults;

            _allProductResults = new List<IRProductResult>();

            if (_photoResults != null)
            {
                foreach (IRPhotoResult res in _photoResults)
                {
                    if (res.ProductResults != null && res.ProductResults.Count > 0)
                    {
                        _allProductResults.AddRange(res.ProductResults);
                    }
                }
            }

            // Ordering is textual and ignores case: MatchCode "100" sorts before "99".
            _allProductResults.Sort(SortByMatchCode);

            return _allProductResults;
        }

        public List<IRProductResult> GetAllTaltedexProductResults()
        {
            if (_allTrainedProductResults != null)
                return _allTrainedProductResults;

            _allTrainedProductResults = new List<IRProductResult>();

            if (_photoResults != null)
            {
                foreach (IRPhotoResult res in _photoResults)
                {

                    if (res.ProductResults != null && res.ProductResults.Count > 0)
                    {
                        // Only results marked Trained by MapToTaltedexProducts are taken; results
                        // not yet mapped have Trained false and are left out, and the cache keeps
                        // that outcome.
                        _allTrainedProductResults.AddRange(res.ProductResults.Where(p => p.Trained));
                    }
                }
            }

            // Unmapped results come first, then ascending catalogue ids; List.Sort is not stable,
            // so results with equal ids may change their relative order.
            _allTrainedProductResults.Sort(SortByTaltedexProductID);

            return _allTrainedProductResults;
        }

        #region Methods: IJsonSerializable
        /// <summary>
        /// Raises an event when writting a json object.
        /// Custom types must override this method in order to serialize any custom content.
        /// </summary>
        /// <param name="writer">An object of type JsonTextWriter whithc writer's the json object.</param>
        protected override void OnWriteJson(JsonTextWriter writer)
        {
        }

        /// <summary>
        /// Rasies an event when reading a json object.
        /// Custom types must overried this method in order to deserialize any custom content.
        /// </summary>
        /// <param name="reader">Represents an object which reads the json objects.</param>
        /// <param name="currentProperty">Contains the current property name to be deserialized.</param>
        /// <exception cref="System.IO.InvalidDataException">The JSon is corrupted.</exception>
        protected override void OnReadJson(JsonTextReader reader, string currentProperty)
        {
            // Unlike IRProductResult, names here must match exactly, including case; a property
            // named sessionId falls to the default and is skipped.
            switch (currentProperty)
            {
                case "SessionId":
                    reader.ReadPropertyValue<String>(ref _sessionId);
                    break;
                case "DeletedPhotoCount":
                    Int32 deletedPhotoCount;
                    if (reader.TryReadPropertyValue<Int32>(out deletedPhotoCount))
                    {
                        _deletedPhotoCount = deletedPhotoCount;
                    }
                    break;
                // The outlet arrives as a string and is kept only when it parses as an int: "1234"
                // gives 1234, while "A1" leaves the field as it was.
                case "OutletId":
                    String customerIDStr;
                    int customerID;
                    if (reader.TryReadPropertyValue<String>(out customerIDStr) && int.TryParse(customerIDStr, out customerID))
                    {
                        _customerID = customerID;
                    }
                    break;
                case "SceneCount":
                    Int32 sceneCount;
                    if (reader.TryReadPropertyValue<Int32>(out sceneCount))
                    {
                        _sceneCount = sceneCount;
                    }
                    break;
                case "PhotoCount":
                    Int32 photoCount;
                    if (reader.TryReadPropertyValue<Int32>(out photoCount))
                    {
                        _photoCount = photoCount;
                    }
                    break;
                case "UserID":
                    String userID;
                    if (reader.TryReadPropertyValue<String>(out userID))
                    {
                        _userID = userID;
                    }
                    break;
                case "VisitId":
                    String visitID;
                    if (reader.TryReadPropertyValue<String>(out visitID))
                    {
                        _visitID = visitID;
                    }
                    break;
                case "Status":
                    String sessionStatus;
                    if (reader.TryReadPropertyValue<String>(out sessionStatus))
                    {
                        _status = sessionStatus;
                    }
                    break;
                case "results":
                    if (reader.TokenType == JsonToken.StartArray)
                    {
                        _photoResults = new List<IRPhotoResult>();

                        // Walks the array token by token; each object start is handed to
                        // IRPhotoResult.ReadJson, and the loop ends at the array's closing token.
                        while (reader.TokenType != JsonToken.EndArray)
                        {
                            if (reader.TokenType == JsonToken.StartObject)
                            {
                                IRPhotoResult photoResult = new IRPhotoResult();
                                photoResult.ReadJson(reader);
                                _photoResults.Add(photoResult);
                            }
                            reader.Read();
                        }
                    }
                    else
                    {
                        // A results value that is not an array, such as null, drops any photos
                        // read before and skips the value.
                        _photoResults?.Clear();
                        _photoResults = null;
                        reader.Skip();
                    }
                    break;
                case "results2":
                    if (reader.TokenType == JsonToken.StartArray)
                    {
                        _jsonPhotos = new List<String>();

                        while (reader.TokenType != JsonToken.EndArray)
                        {
                            if (reader.TokenType == JsonToken.StartObject)
                            {
                                // JRaw.Create copies the whole object from the reader, and its
                                // text form is what gets stored.
                                JRaw jraw = JRaw.Create(reader);
                                _jsonPhotos.Add(jraw.ToString());
                            }
                            reader.Read();
                        }
                    }
                    else
                    {
                        reader.Skip();
                    }
                    break;
                default:
                    reader.Skip();
                    break;
            } // switch
        }

        /// <summary>
        /// Needs the photo list; a null or empty list returns at once and leaves MaxPhotoNo
        /// unchanged.
        /// </summary>
        public void BuildPhotoNoAndOrder()
        {
            if (PhotoResults.IsNullOrEmpty())
                return;

            Dictionary<String, Byte> allSceneKeys = new Dictionary<String, byte>();

            Byte counter;
            // PhotoNo numbers distinct SceneKey values in order of first appearance: keys A, B, A,
            // C give 1, 2, 1, 3.
            for (int i = 0; i < PhotoResults.Count; i++)
            {
                if (allSceneKeys.TryGetValue(PhotoResults[i].SceneKey, out counter))
                    PhotoResults[i].PhotoNo = counter;
                else
                {
                    counter = (Byte)(allSceneKeys.Count + 1);
                    allSceneKeys.Add(PhotoResults[i].SceneKey, counter);
                    PhotoResults[i].PhotoNo = counter;
                }
            }
            //SortByPhotoNo
            _photoResults.Sort(CompareIRPhotoResult);

            String lastSceneKey = String.Empty;
            int nextFoto = 0;
            // After the sort, photos of one scene sit together. Every photo of a scene with two or
            // more photos has both indices raised by one, the first being raised when the second
            // is seen unless IsSceneSet already raised it. A scene with a single photo is raised
            // only when IsSceneSet is true.
            for (int i = 0; i < PhotoResults.Count; i++)
            {
                if (lastSceneKey != PhotoResults[i].SceneKey)
                {
                    nextFoto = 1;
                    lastSceneKey = PhotoResults[i].SceneKey;
                    if (PhotoResults[i].IsSceneSet)
                    {
                        PhotoResults[i].HorizontalIndex++;
                        PhotoResults[i].VerticalIndex++;
                    }
                }
                else
                {
                    // nextFoto equals 1 only at the second photo of a scene, so the first photo is
                    // caught up exactly once.
                    if (nextFoto == 1 && !PhotoResults[i - 1].IsSceneSet)
                    {
                        PhotoResults[i - 1].HorizontalIndex++;
                        PhotoResults[i - 1].VerticalIndex++;
                    }
                    nextFoto++;
                    PhotoResults[i].HorizontalIndex++;
                    PhotoResults[i].VerticalIndex++;
                }
            }

            // The list is sorted by PhotoNo, so the last photo holds the highest number, which
            // equals the count of distinct scene keys.
            _maxPhotoNo = _photoResults[_photoResults.Count - 1].PhotoNo;
        }

        /// <summary>
        /// Drops the shared map for all sessions; the next MapToTaltedexProducts call builds it
        /// again through QuestionnaireManager.
        /// </summary>
        public static void ClearProductMaps()
        {
            _mapToTaltedexProductID?.Clear();
            _mapToTaltedexProductID = null;
        }

        /// <summary>
        /// Looks up each product by match code in the shared sorted map; a code that appears
        /// several times with trained entries gets all their catalogue ids in ListTaltedexProductIDs.
        /// </summary>
        public void MapToTaltedexProducts()
        {
            // Built lazily on first use and then reused by every session.
            if (_mapToTaltedexProductID == null)
                _mapToTaltedexProductID = QuestionnaireManager.BuildSyraRixMapToProductID();
            if (PhotoResults?.Count > 0)
            {
                foreach (IRPhotoResult photoResult in PhotoResults)
                {
                    if (photoResult.ProductResults?.Count > 0)
                    {
                        foreach (IRProductResult productResult in photoResult.ProductResults)
                        {
                            //Sorted items, so we can use binary search
                            int index = _mapToTaltedexProductID.BinarySearch(new IRMap2Product(productResult.MatchCode, 0, true));
                            // The probe carries only the match code, and BinarySearch returns some
                            // equal entry, not necessarily the first, hence the walk back; a code
                            // not in the map leaves the result's mapping untouched.
                            if (index >= 0)
                            {
                                //Find first item with equal product id
                                while (index > 0 && string.Compare(_mapToTaltedexProductID[index - 1].MatchKey, productResult.MatchCode, StringComparison.InvariantCulture) == 0)
                                    index--;
                                //set hermesproduct
                                productResult.TaltedexProductID = _mapToTaltedexProductID[index].ProductID;
                                // The first entry for the code is used even when it is not
                                // trained, and its flag decides whether
                                // GetAllTaltedexProductResults keeps the result.
                                productResult.Trained = _mapToTaltedexProductID[index].Trained;
                                
                                //Check if there are more items with the same product id
                                index++;
                                // Collection continues only over contiguous trained entries with
                                // the same code. Example: entries for "42" with products 7, 9 and
                                // 11, all trained, give TaltedexProductID 7 and the list 7, 9, 11;
                                // if 9 were untrained, no list would be created and only 7
                                // remains.
                                if (index < _mapToTaltedexProductID.Count && _mapToTaltedexProductID[index].Trained && string.Compare(_mapToTaltedexProductID[index].MatchKey, productResult.MatchCode, StringComparison.InvariantCulture) == 0)
                                {
                                    productResult.ListTaltedexProductIDs = new List<int>();
                                    productResult.ListTaltedexProductIDs.Add(productResult.TaltedexProductID.Value);
                                    productResult.ListTaltedexProductIDs.Add(_mapToTaltedexProductID[index].ProductID);
                                    index++;
                                    while (index < _mapToTaltedexProductID.Count && _mapToTaltedexProductID[index].Trained && string.Compare(_mapToTaltedexProductID[index].MatchKey, productResult.MatchCode, StringComparison.InvariantCulture) == 0)
                                    {
                                        productResult.ListTaltedexProductIDs.Add(_mapToTaltedexProductID[index].ProductID);
                                        index++;
                                    }
                                }

                            }

                        }
                    }
                }
            }
        }

        public int SortByMatchCode(IRProductResult a, IRProductResult b)
        {
            return String.Compare(a.MatchCode, b.MatchCode, true);
        }
        /// <summary>
        /// A missing id compares lower than any value and equal to another missing id.
        /// </summary>
        public int SortByTaltedexProductID(IRProductResult a, IRProductResult b)
        {
            if (a.TaltedexProductID.HasValue)
            {
                if (b.TaltedexProductID.HasValue)
                {
                    return a.TaltedexProductID.Value.CompareTo(b.TaltedexProductID.Value);
                }
                return 1;
            }
            if (b.TaltedexProductID.HasValue) return -1;
            return 0;
        }

        /// <summary>
        /// Orders by PhotoNo, then HorizontalIndex, then VerticalIndex. Every photo of one scene is
        /// shifted by the same amount afterwards, so the order still holds once
        /// BuildPhotoNoAndOrder finishes.
        /// </summary>
        public Int32 CompareIRPhotoResult(IRPhotoResult a, IRPhotoResult b)
        {
            if (a.PhotoNo < b.PhotoNo)
                return -1;
            if (a.PhotoNo > b.PhotoNo)
                return 1;
            if (a.HorizontalIndex < b.HorizontalIndex)
                return -1;
            if (a.HorizontalIndex > b.HorizontalIndex)
                return 1;
            if (a.VerticalIndex < b.VerticalIndex)
                return -1;
            if (a.VerticalIndex > b.VerticalIndex)
                return 1;

            return 0;
        }

        /// <summary>
        /// True as soon as one photo has a non-empty product list; mapping and Trained play no
        /// part.
        /// </summary>
        public bool HasRecognizedProducts()
        {
            if (PhotoResults.IsNullOrEmpty())
                return false;

            foreach (var photoResult in PhotoResults)
            {
                if (!photoResult.ProductResults.IsNullOrEmpty())
                    return true;
            }
            return false;
        }
        #endregion
        #endregion
    }

}
