/*
 * Holds image-recognition results read from JSON: a session has scenes, and each scene has photos
 * and recognized products. Each object is filled only through OnReadJson, which accepts alternate
 * property names and skips unknown ones; OnWriteJson writes nothing. After reading,
 * MapToTaltedexProducts gives products their Taltedex IDs from a static map shared by all
 * sessions. GetAllTaltedexProductResults then collects the trained products, sorts them by ID and
 * caches them, so mapping must come before the first such call. ExtractResponses and
 * ExtractOutOfStockResponses turn that list into SourceIDResponse values, while
 * BuildPhotoNoAndOrder numbers scenes and CreateFromMultipleResults merges sessions.
 */
using System.Linq;
using Fenrovo.CompactFramework.Serialization;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.Taltedex.Business.Data;
using Fenrovo.CompactFramework.Utils;
using Newtonsoft.Json;
using Fenrovo.Taltedex.Business.Model.Questionnaires.IR;
using System;
using Fenrovo.CompactFramework.Collections;
using System.Collections.Generic;

namespace Fenrovo.Taltedex.Business.Model.Questionnaires.IR
{
    /// <summary>
    /// One photo of a scene, placed by column (horizontal index) and row (vertical index), with its
    /// file path and creation timestamp.
    /// </summary>
    public class IRTaltedexPhotoResult : TaltedexBusinessObject<IRTaltedexPhotoResult>
    {
        #region FIELDS

        /// <summary>
        /// Filled from either fileCreationDate or photoCreationDate, and also the only input to ID.
        /// </summary>
        long _fileCreationDate;
        byte _horizontalIndex;
        byte _verticalIndex;
        string _photoPath;

        #endregion FIELDS

        #region PROPERTIES

        /// <summary>
        /// Derived from a hash of the creation date, so photos with the same date get the same ID.
        /// Assigned values are discarded by the empty setter.
        /// </summary>
        public override int ID
        {
            get
            {
                return HashHelper.GetHashCode(_fileCreationDate);
            }
            set
            {

            }
        }

        public long FileCreationDate
        {
            get { return this._fileCreationDate; }
        }

        /// <summary>
        /// Both index setters are internal so that BuildPhotoNoAndOrder can shift the indexes of
        /// photos in multi-photo scenes.
        /// </summary>
        internal byte HorizontalIndex
        {
            get { return _horizontalIndex; }
            set { _horizontalIndex = value; }
        }

        internal byte VerticalIndex
        {
            get { return _verticalIndex; }
            set { _verticalIndex = value; }
        }

        /// <summary>
        /// LineNo exposes the vertical index and ColumnNo the horizontal one. After
        /// BuildPhotoNoAndOrder they are one higher than read for scenes with several photos, and
        /// unchanged for single-photo scenes.
        /// </summary>
        public byte LineNo
        {
            get { return _verticalIndex; }
        }

        public byte ColumnNo
        {
            get { return _horizontalIndex; }
        }

        public string PhotoPath
        {
            get { return _photoPath; }
        }

        /// <summary>
        /// Set by BuildPhotoNoAndOrder to the number of the photo's scene, so all photos of one
        /// scene share it. It is 0 until then.
        /// </summary>
        public byte PhotoNo
        {
            get; internal set;
        }

        #endregion PROPERTIES

        #region OVERRIDES

        /// <summary>
        /// Copies every field, PhotoNo included, so a clone keeps its numbering and position.
        /// </summary>
        protected override IRTaltedexPhotoResult CreateClone()
        {
            return new IRTaltedexPhotoResult()
            {
                _fileCreationDate = this._fileCreationDate,
                _horizontalIndex = this._horizontalIndex,
                _verticalIndex = this._verticalIndex,
                _photoPath = this._photoPath,
                PhotoNo = this.PhotoNo
            };
        }

        protected override void OnWriteJson(JsonTextWriter writer)
        {
        }

        /// <summary>
        /// Each field accepts two property spellings. A field is assigned only when the value reads
        /// as the expected type, otherwise it keeps its previous value. Any other property is
        /// passed to reader.Skip, which also passes over nested objects or arrays.
        /// </summary>
        protected override void OnReadJson(JsonTextReader reader, string currentProperty)
        {
            switch (currentProperty)
            {
                case "fileCreationDate":
                case "photoCreationDate":
                    if (reader.TryReadPropertyValue(out long fileCreationDate))
                    {
                        this._fileCreationDate = fileCreationDate;
                        break;
                    }
                    break;
                case "horizontalIndex":
                // Column and row land in byte fields, so they are read as byte values.
                case "column":
                    if (reader.TryReadPropertyValue(out byte horizontalIndex))
                    {
                        this._horizontalIndex = horizontalIndex;
                        break;
                    }
                    break;
                case "verticalIndex":
                case "row":
                    if (reader.TryReadPropertyValue(out byte verticalIndex))
                    {
                        this._verticalIndex = verticalIndex;
                        break;
                    }
                    break;
                case "photoPath":
                case "PhotoPath":
                    if (reader.TryReadPropertyValue(out string photoPath))
                    {
                        this._photoPath = photoPath;
                        break;
                    }
                    break;
                default:
                    reader.Skip();
                    break;
            }
        }

        #endregion OVERRIDES
    }

    /// <summary>
    /// One scene: its photos, the products recognized in it and a result photo path. Both lists
    /// stay null when their JSON property is absent, and become null when the property is not an
    /// array.
    /// </summary>
    public class IRTaltedexSceneResult : TaltedexBusinessObject<IRTaltedexSceneResult>
    {
        #region Private Members

        private List<IRTaltedexPhotoResult> _photoResults;
        private List<IRTaltedexProductResult> _productResults;
        private string _resultPhotoPath;

        #endregion

        #region Public Properties

        public List<IRTaltedexProductResult> ProductResults
        {
            get { return (_productResults); }
        }

        public List<IRTaltedexPhotoResult> PhotoResults
        {
            get { return (_photoResults); }
        }

        public string ResultPhotoPath
        {
            get { return (_resultPhotoPath); }
        }

        /// <summary>
        /// False both for a null list and for an empty one.
        /// </summary>
        public bool HasPhotos
        {
            get { return (_photoResults != null && _photoResults.Count > 0); }
        }

        /// <summary>
        /// False when the photo list is null, because a null count does not equal 1.
        /// </summary>
        public bool IsSinglePhoto
        {
            get { return (_photoResults?.Count == 1); }
        }

        /// <summary>
        /// LineCount is fixed at 1, so a multi-photo scene is always treated as a single row of
        /// ColumnCount photos.
        /// </summary>
        public byte LineCount
        {
            get { return (1); }
        }

        /// <summary>
        /// Needs a non-null photo list. The count is cast to byte.
        /// </summary>
        public byte ColumnCount
        {
            get { return ((byte)_photoResults.Count); }
        }

        /// <summary>
        /// Assigned by BuildPhotoNoAndOrder, counting up from its start number.
        /// </summary>
        public byte SceneNo
        {
            get;
            internal set;
        }


        #endregion

        #region Public Methods

        /// <summary>
        /// The clone copies photos, products and SceneNo but not ResultPhotoPath. It throws when
        /// the photo list is null; a null product list is cloned as null.
        /// </summary>
        protected override IRTaltedexSceneResult CreateClone()
        {
            IRTaltedexSceneResult sr = new IRTaltedexSceneResult();
            sr._photoResults = new List<IRTaltedexPhotoResult>(PhotoResults.Count);
            // The product list keeps its null-ness in the clone, so consumers can still tell a
            // scene that sent no recognizedProducts from one that sent an empty array.
            sr._productResults = ProductResults == null ? null : new List<IRTaltedexProductResult>(ProductResults.Count);
            sr.SceneNo = this.SceneNo;

            foreach (var pr in _photoResults)
            {
                sr._photoResults.Add(pr.DeepClone());
            }

            // With no product list the loop runs over an empty sequence. That way Add is never
            // called on the clone's null list.
            foreach (var pr in _productResults ?? Enumerable.Empty<IRTaltedexProductResult>())
            {
                sr._productResults.Add(pr.DeepClone());
            }

            return (sr);
        }

        #endregion

        #region Json Implementation

        protected override void OnWriteJson(JsonTextWriter writer)
        {
        }

        /// <summary>
        /// Lists are read as JSON arrays of objects. The loop starts on StartArray, advances with
        /// Read and builds one child from each StartObject token. It stops at EndArray or at the
        /// end of the input.
        /// </summary>
        protected override void OnReadJson(JsonTextReader reader, string currentProperty)
        {
            switch (currentProperty)
            {
                case "photos":
                    if (reader.TokenType == JsonToken.StartArray)
                    {
                        _photoResults = new List<IRTaltedexPhotoResult>();
                        do
                        {
                            // The first pass sees the StartArray token itself, which is not an
                            // object, so it only advances the reader.
                            if (reader.TokenType == JsonToken.StartObject)
                            {
                                IRTaltedexPhotoResult pr = new IRTaltedexPhotoResult();
                                pr.ReadJson(reader);
                                _photoResults.Add(pr);
                            }
                        } while (reader.Read() && reader.TokenType != JsonToken.EndArray);
                    }
                    else
                    {
                        // Any non-array value, including null, resets the list to null before
                        // being skipped.
                        _photoResults?.Clear();
                        _photoResults = null;
                        reader.Skip();
                    }
                    break;
                case "recognizedProducts":
                    if (reader.TokenType == JsonToken.StartArray)
                    {
                        _productResults = new List<IRTaltedexProductResult>();
                        do
                        {
                            if (reader.TokenType == JsonToken.StartObject)
                            {
                                IRTaltedexProductResult pr = new IRTaltedexProductResult();
                                pr.ReadJson(reader);
                                _productResults.Add(pr);
                            }
                        } while (reader.Read() && reader.TokenType != JsonToken.EndArray);
                    }
                    else
                    {
                        _productResults?.Clear();
                        _productResults = null;
                        reader.Skip();
                    }
                    break;
                case "resultPhotoPath":
                    // Assigned only when a string value is read, otherwise the previous path
                    // stays.
                    if (reader.TryReadPropertyValue(out string wavebar))
                    {
                        _resultPhotoPath = wavebar;
                    }
                    break;
                default:
                    reader.Skip();
                    break;
            }
        }
        #endregion
    }

    /// <summary>
    /// Top-level result of one recognition session: its status, user, visit and customer
    /// identifiers, and its scenes.
    /// </summary>
    public class IRTaltedexSessionResult : TaltedexBusinessObject<IRTaltedexSessionResult>
    {
        #region Private Members

        private string _sessionId;
        private string _status;
        private int? _stitchCount;
        private int? _photoCount;
        private string _userID;
        private string _visitID;
        private int _customerID;
        private int _employeeID;
        /// <summary>
        /// Null until a scenes array is read. BuildPhotoNoAndOrder removes entries from it.
        /// </summary>
        private List<IRTaltedexSceneResult> _scenes;
        /// <summary>
        /// Built by the first GetAllTaltedexProductResults call that finds scenes, then returned as
        /// is. It is not rebuilt when scenes or mappings change afterwards.
        /// </summary>
        private List<IRTaltedexProductResult> _allTrainedProductResults;
        /// <summary>
        /// 0 until BuildPhotoNoAndOrder runs, and then the last scene number it assigned.
        /// </summary>
        private byte _maxPhotoNo;
        /// <summary>
        /// This product map is static and shared by every session. ClearProductMaps drops it, and
        /// MapToTaltedexProducts rebuilds it when needed.
        /// </summary>
        private static List<IRMap2Product> _mapToTaltedexProductID;

        #endregion

        #region Public Properties

        /// <summary>
        /// Hash of the session ID string. There is no setter, so it only changes when a new
        /// sessionId is read.
        /// </summary>
        public override int ID
        {
            get { return (Fenrovo.CompactFramework.Utils.HashHelper.GetHashCode(_sessionId)); }
        }

        public string SessionId
        {
            get { return (_sessionId); }
        }

        public string Status
        {
            get { return (_status); }
        }

        public string VisitId
        {
            get { return (_visitID); }
        }

        /// <summary>
        /// 0 for both a missing and an empty scene list.
        /// </summary>
        public int SceneCount
        {
            get { return (_scenes?.Count ?? 0); }
        }

        public string UserId
        {
            get { return (_userID); }
        }

        /// <summary>
        /// Wraps the int field, so it is never null. It is 0 when no parseable customer ID was
        /// read.
        /// </summary>
        public int? CustomerID
        {
            get { return (_customerID); }
        }

        /// <summary>
        /// Determines whether the facing results are completed and ready to be down loaded by the client.
        /// </summary>
        public bool IsResultCompleted { get { return (Status == "OK"); } }
        /// <summary>
        /// Determines whether the facing results are under processing.
        /// </summary>
        public bool IsResultInProgress { get { return (Status == "RESULT_INPROGRESS"); } }
        /// <summary>
        /// Determines whether the facing results are empty.
        /// </summary>
        public bool IsResultEmpty { get { return (Status == "RESULT_EMPTY"); } }
        /// <summary>
        /// Get the list of all scene results
        /// </summary>
        public List<IRTaltedexSceneResult> Scenes { get { return (_scenes); } }


        public byte MaxPhotoNo { get { return (_maxPhotoNo); } }

        #endregion

        #region Public Methods

        /// <summary>
        /// Get the product results from taltedex if the taltedex results has only on scene.
        /// If the count of scene is more than one, the null will be returned.
        /// </summary>
        /// <returns>
        /// Returs the list of all taltedex results when there is one scene, othewise returns null.
        /// </returns>
        public List<IRTaltedexProductResult> GetAllProductResults()
        {
            if (_scenes == null)
            {
                return (null);
            }

            if (_scenes.Count == 0)
            {
                return (null);
            }

            // The scene's own list is returned, not a copy. It is null when that scene had no
            // recognizedProducts.
            if (_scenes.Count == 1)
            {
                return (_scenes[0].ProductResults);
            }

            return (null);
        }

        /// <summary>
        /// Get all the products extracted from all the scenes which are mapped for Taltedex
        /// </summary>
        /// <returns>Returns the list of products from all scenes which has mapped for Taltedex otherwise Null</returns>
        public List<IRTaltedexProductResult> GetAllTaltedexProductResults()
        {
            // A second call returns the same list instance, even after scenes were removed or
            // remapped.
            if (_allTrainedProductResults != null)
            {
                return (_allTrainedProductResults);
            }

            // Nothing is cached here, so a later call after scenes are read can still build the
            // list.
            if (_scenes == null || _scenes.Count == 0)
            {
                return (null);
            }

            // Only trained products are kept. Trained is set by MapToTaltedexProducts, so products
            // it did not match are dropped.
            _allTrainedProductResults = new List<IRTaltedexProductResult>();

            // Scenes that came without recognizedProducts keep a null product list and add none.
            for (int i = 0; i < _scenes.Count; i++)
            {
                if (_scenes[i].ProductResults != null)
                    _allTrainedProductResults
                        .AddRange(_scenes[i].ProductResults
                            .Where(p => p.Trained).ToList());
            }

            // Sorting by Taltedex product ID puts products without an ID first. The merge in
            // ExtractOutOfStockResponses depends on this order.
            _allTrainedProductResults.Sort(SortByTaltedexProductID);

            return (_allTrainedProductResults);
        }

        /// <summary>
        /// This walks the product map and the trained products together in ascending ProductID
        /// order. Example: map 3,5,8 against found products 5 (0 facings) and 9 gives answer Yes
        /// for 3, 5 and 8. It assumes the map is sorted by ProductID and that MapToTaltedexProducts
        /// has run.
        /// </summary>
        public List<SourceIDResponse> ExtractOutOfStockResponses(Questionnaire questionnaire, AnswerClass answerClass)
        {
            List<SourceIDResponse> lsid = new List<SourceIDResponse>();
            var answers = answerClass.GetAnswers();
            // Assume no answer will be checked
            string answerNoID = answers?.FirstOrDefault(p => p.Value == 0)?.ID.ToString();
            // Assume at least one answer
            string answerYesID = answers?.FirstOrDefault(p => p.Value != 0)?.ID.ToString();
            // Without an answer of non-zero value there is no ID to report, so the result stays
            // empty.
            if (string.IsNullOrEmpty(answerYesID))
            {
                return (lsid);
            }

            // A session without scenes has nothing recognized, so it marks nothing out of stock.
            var psids = GetAllTaltedexProductResults();
            if (psids == null)
            {
                return (lsid);
            }
            // Two-pointer merge: i walks the map and j walks the trained products, both ascending
            // by product ID.
            int i = 0, j = 0;
            while (i < _mapToTaltedexProductID.Count && j < psids.Count)
            {
                // A map ID below the current product's ID was not recognized at all, so it is
                // reported out of stock.
                if (_mapToTaltedexProductID[i].ProductID < psids[j].TaltedexProductID.Value)
                {
                    // Out of stock
                    lsid.Add(new SourceIDResponse(_mapToTaltedexProductID[i].ProductID, answerYesID));
                    ++i;
                }
                else if (_mapToTaltedexProductID[i].ProductID == psids[j].TaltedexProductID.Value)
                {
                    // A matched product counts as out of stock when it has no facings. After a
                    // match both pointers move, so a second product with the same ID meets the
                    // next map entry and only advances j.
                    if (psids[j].FacingCount <= 0)
                    {
                        lsid.Add(new SourceIDResponse(_mapToTaltedexProductID[i].ProductID, answerYesID));
                    }
                    ++i;
                    ++j;
                }
                else
                {
                    // A recognized product whose ID is not in the map gets no response.
                    ++j;
                }
            }

            // Map entries left after the products run out are all out of stock. Products left
            // after the map runs out add nothing.
            while (i < _mapToTaltedexProductID.Count)
            {
                lsid.Add(new SourceIDResponse(_mapToTaltedexProductID[i].ProductID, answerYesID));
                ++i;
            }

            return (lsid);
        }

        public List<SourceIDResponse> ExtractResponses(Questionnaire questionnaire, AnswerClass answerClass)
        {
            // For BigText answers the result lists each mapped product judged out of stock,
            // instead of one response per recognized product.
            if (answerClass.AnswerType == AnswerTypes.BigText)
            {
                return (ExtractOutOfStockResponses(questionnaire, answerClass));
            }

            // The extractor is null for questions that are neither presence, shelf-space nor
            // facing. It is also null for facing questions whose answer type is not Integer or
            // Real. It is used only when trained products exist.
            var extractHelper = ExtractResponseHelper.ResolveExtractClass(questionnaire, answerClass);
            var trainedProducts = GetAllTaltedexProductResults();

            List<SourceIDResponse> lResponses = new List<SourceIDResponse>();

            // Null (no scenes) and empty (no trained products) both give an empty response list.
            if (trainedProducts.IsNullOrEmpty())
            {
                return (lResponses);
            }

            // The sorted list is split into runs of equal TaltedexProductID, with one response per
            // run. Example: IDs 4,4,7 give two responses. Every trained product must have an ID,
            // or .Value throws.
            List<IRTaltedexProductResult> lTrainedProducts = new List<IRTaltedexProductResult>();

            lTrainedProducts.Add(trainedProducts[0]);

            for (int i = 1; i < trainedProducts.Count; i++)
            {
                // Each product is compared with the first one of the current run. All members of a
                // run share an ID, so any of them would do.
                if (lTrainedProducts[0].TaltedexProductID.Value != trainedProducts[i].TaltedexProductID.Value)
                {
                    lResponses.Add(extractHelper.GetResponse(lTrainedProducts));
                    lTrainedProducts.Clear();
                    lTrainedProducts.Add(trainedProducts[i]);
                }
                else
                {
                    lTrainedProducts.Add(trainedProducts[i]);
                }
            }

            // Flushes the last run. That run is never empty because it always starts with one
            // product.
            lResponses.Add(extractHelper.GetResponse(lTrainedProducts));

            return (lResponses);
        }

        #endregion

        #region Json Implementation

        protected override void OnWriteJson(JsonTextWriter writer)
        {
        }

        /// <summary>
        /// sceneId is a shared string buffer for the user, visit and status properties.
        /// </summary>
        protected override void OnReadJson(JsonTextReader reader, string currentProperty)
        {
            string sceneId;
            switch (currentProperty)
            {
                case "sessionId":
                    reader.ReadPropertyValue(ref _sessionId);
                    break;

                case "customerID":
                case "customerId":
                    // The customer ID is read as text and then parsed. If either step fails, the
                    // field keeps its earlier value, which is 0 on a fresh object.
                    if (reader.TryReadPropertyValue(out string svalue) && int.TryParse(svalue, out int value))
                    {
                        this._customerID = value;
                    }
                    break;
                case "UserID":
                case "userId":
                    if (reader.TryReadPropertyValue(out sceneId))
                    {
                        this._userID = sceneId;
                    }
                    break;
                case "VisitId":
                    if (reader.TryReadPropertyValue(out sceneId))
                    {
                        this._visitID = sceneId;
                    }
                    break;
                case "status":
                case "Status":
                    if (reader.TryReadPropertyValue(out sceneId))
                    {
                        this._status = sceneId;
                    }
                    break;
                // Same array-reading pattern as the scene lists. A non-array value makes the scene
                // list null.
                case "scenes":
                    if (reader.TokenType == JsonToken.StartArray)
                    {
                        _scenes = new List<IRTaltedexSceneResult>();

                        do
                        {
                            if (reader.TokenType == JsonToken.StartObject)
                            {
                                IRTaltedexSceneResult sr = new IRTaltedexSceneResult();
                                sr.ReadJson(reader);
                                _scenes.Add(sr);
                            }
                        } while (reader.Read() && reader.TokenType != JsonToken.EndArray);
                    }
                    else
                    {
                        _scenes?.Clear();
                        _scenes = null;
                        reader.Skip();
                    }
                    break;
                default:
                    reader.Skip();
                    break;
            }
        }
        #endregion

        /// <summary>
        /// The map is static, so this affects every session. Until MapToTaltedexProducts runs
        /// again, ExtractOutOfStockResponses finds no map to walk.
        /// </summary>
        public static void ClearProductMaps()
        {
            _mapToTaltedexProductID?.Clear();
            _mapToTaltedexProductID = null;
        }

        /// <summary>
        /// Gives each recognized product the first mapped ProductID for its match code. When more
        /// trained entries share that code, all of their IDs go into ListTaltedexProductIDs. The
        /// BinarySearch depends on the map being ordered by match key in a way consistent with
        /// IRMap2Product's comparison.
        /// </summary>
        public void MapToTaltedexProducts()
        {
            if (_mapToTaltedexProductID == null)
            {
                _mapToTaltedexProductID = QuestionnaireManager.BuildSyraRixMapToProductID();
            }

            if (!Scenes.IsNullOrEmpty())
            {
                foreach (var scene in _scenes)
                {
                    if (scene.ProductResults != null)
                    {
                        foreach (var pr in scene.ProductResults)
                        {
                            // The probe carries ProductID 0 and Trained true. A product whose code
                            // is not found keeps its earlier TaltedexProductID and Trained values,
                            // which are null and false on a freshly read product.
                            int index = _mapToTaltedexProductID.BinarySearch(new IRMap2Product(pr.MatchCode, 0, true));
                            if (index >= 0)
                            {
                                // BinarySearch can land on any of several equal keys, so this
                                // steps back to the first. Example: key entries at 4, 5 and 6 with
                                // a hit at 5 move to 4.
                                for (; index > 0 && string.Compare(_mapToTaltedexProductID[index - 1].MatchKey, pr.MatchCode, StringComparison.InvariantCulture) == 0; index--) ;
                                pr.TaltedexProductID = _mapToTaltedexProductID[index].ProductID;
                                pr.Trained = _mapToTaltedexProductID[index].Trained;

                                // A list is built only when the entry right after the first one is
                                // trained and has the same key. Example: trained entries 4, 5 and
                                // 6 give the list of all three IDs. If entry 5 is untrained, no
                                // list is built even when 6 is trained.
                                ++index;
                                if (index < _mapToTaltedexProductID.Count
                                    && _mapToTaltedexProductID[index].Trained
                                    && string.Compare(_mapToTaltedexProductID[index].MatchKey, pr.MatchCode, StringComparison.InvariantCulture) == 0
                                    )
                                {
                                    pr.ListTaltedexProductIDs = new List<int>();
                                    pr.ListTaltedexProductIDs.Add(pr.TaltedexProductID.Value);
                                    pr.ListTaltedexProductIDs.Add(_mapToTaltedexProductID[index].ProductID);

                                    index++;
                                    // Collection stops at the first entry that is untrained or has
                                    // another key.
                                    for (; index < _mapToTaltedexProductID.Count
                                        && _mapToTaltedexProductID[index].Trained
                                        && string.Compare(_mapToTaltedexProductID[index].MatchKey, pr.MatchCode, StringComparison.InvariantCulture) == 0
                                        ; index++)
                                    {
                                        pr.ListTaltedexProductIDs.Add(_mapToTaltedexProductID[index].ProductID);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Compares match codes ignoring case, using the current culture.
        /// </summary>
        public int SortByMatchCode(IRTaltedexProductResult a, IRTaltedexProductResult b)
        {
            return string.Compare(a.MatchCode, b.MatchCode, true);
        }

        /// <summary>
        /// Orders by Taltedex ID and puts products without an ID first, with two missing IDs
        /// comparing equal. Example: 7, null, 3 sorts to null, 3, 7.
        /// </summary>
        public int SortByTaltedexProductID(IRTaltedexProductResult a, IRTaltedexProductResult b)
        {
            if (a.TaltedexProductID != null)
            {
                if (b.TaltedexProductID != null)
                {
                    return (a.TaltedexProductID.Value.CompareTo(b.TaltedexProductID.Value));
                }
                else
                {
                    return 1;
                }
            }
            else
            {
                if (b.TaltedexProductID != null)
                {
                    return (-1);
                }
                else
                {
                    return 0;
                }
            }
        }

        /// <summary>
        /// Determine whether the results has recognized products
        /// </summary>
        /// <returns>Returns whether the results has at least one recognized product</returns>
        public bool HasRecognizedProducts()
        {
            if (_scenes == null || _scenes.Count == 0)
            {
                return (false);
            }
            foreach (var sceneResult in _scenes)
            {
                // Any product counts here, trained or not and mapped or not.
                if ((sceneResult.ProductResults != null) && (sceneResult.ProductResults.Count > 0))
                {
                    return (true);
                }
            }
            return (false);
        }

        /// <summary>
        /// Builds the photo no and order.
        ///    - If photo has no scene then a consecutive number will be assigned to it.
        ///    - If the photo has scene then all other photos also form that scene will be added to the photo with start number
        ///      and a consecutive order number will be assigned to them.
        /// </summary>
        /// <param name="startSceneNo">The start no.</param>
        public void BuildPhotoNoAndOrder(byte startSceneNo = 1)
        {
            if (SceneCount == 0)
            {
                return;
            }

            _maxPhotoNo = (byte)(SceneCount - 1);

            byte currentSceneNo = startSceneNo;

            // Walking backwards lets RemoveAt run without skipping the element that follows each
            // removed one.
            for (int i = _scenes.Count - 1; i >= 0; i--)
            {
                if (!_scenes[i].HasPhotos)
                {
                    _scenes.RemoveAt(i);
                }
            }

            // Numbering runs over the remaining scenes only, so scene numbers have no gaps.
            foreach (var scene in _scenes)
            {
                scene.SceneNo = currentSceneNo;
                // A single photo keeps its indexes. In multi-photo scenes both indexes go up by
                // one, so column 0 row 0 becomes 1, 1, and a second call shifts them again.
                if (scene.IsSinglePhoto)
                {
                    scene.PhotoResults[0].PhotoNo = currentSceneNo;
                }
                else
                {
                    foreach (var item in scene.PhotoResults)
                    {
                        item.PhotoNo = currentSceneNo;
                        item.HorizontalIndex = (byte)(item.HorizontalIndex + 1);
                        item.VerticalIndex = (byte)(item.VerticalIndex + 1);
                    }
                }
                currentSceneNo++;
            }
            // The result is the last scene number assigned. Example: start 1 with three scenes
            // gives 3.
            _maxPhotoNo = (byte)(currentSceneNo - 1);
        }

        /// <summary>
        /// Returns null for a null or empty input. Status, IDs, user, visit, customer and employee
        /// come from the first session only.
        /// </summary>
        public static IRTaltedexSessionResult CreateFromMultipleResults(IList<IRTaltedexSessionResult> sessionResults)
        {
            if (sessionResults == null || sessionResults.Count == 0)
            {
                return (null);
            }

            IRTaltedexSessionResult sr = new IRTaltedexSessionResult();
            var srfirst = sessionResults[0];
            sr._status = srfirst.Status;
            sr._sessionId = srfirst.SessionId;
            sr._scenes = new List<IRTaltedexSceneResult>(sessionResults.Count);
            sr._userID = srfirst.UserId;
            sr._visitID = srfirst.VisitId;
            sr._customerID = srfirst._customerID;
            sr._employeeID = srfirst._employeeID;

            // Each session adds at most its first scene, as a DeepClone, and sessions without
            // scenes add nothing. Example: sessions with 2, 0 and 1 scenes give a result with 2
            // scenes.
            foreach (var sresult in sessionResults)
            {
                if (sresult.SceneCount > 0)
                {
                    var ssresult = sresult.Scenes[0].DeepClone();
                    sr.Scenes.Add(ssresult);
                }
            }

            return (sr);
        }
    }
}
