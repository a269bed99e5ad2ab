/*
 * Represents a numbered set of pictures together with a result and the questionnaires it belongs
 * to. The factories pick a constructor and set the ID through the _id field, since the ID setter
 * ignores assignments. Questionnaire IDs become a comma-separated name string at construction.
 * UpdatePictureSet backs the Define, Replace and Clear methods, and the count, size, latest date,
 * sync and file state are computed from the current list on each read. JSON carries the number,
 * names, result and list, but not the IDs.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Newtonsoft.Json;
using Fenrovo.CompactFramework;
using Fenrovo.CompactFramework.Serialization;
using Fenrovo.Taltedex.Business.Data;
using Fenrovo.Taltedex.Business.Model.Questionnaires;
using Fenrovo.Taltedex.Business.Properties;

namespace Fenrovo.Taltedex.Business.Model.Pictures
{
    public class IRPictureSetInfo : NamedBusinessObject<IRPictureSetInfo>
    {
        #region - Fields -

        private List<PictureInfo> _pictureSet;
        private PictureResult _pictureResult;

        private readonly List<int> _questionnaireIDs;
        private string _questionnaireNames;

        #endregion


        #region - Constructors -

        public IRPictureSetInfo()
            : this(PictureResult.None)
        {
        }

        /// <summary>
        /// Leaves _pictureSet null, so until a list is set, the properties without a null check
        /// (PictureSetCount, Size, TakeDate) must not be read.
        /// </summary>
        protected IRPictureSetInfo(PictureResult pictureResult)
        {
            _pictureResult = pictureResult;
            _questionnaireIDs = null;
            _questionnaireNames = string.Empty;
        }

        protected IRPictureSetInfo(List<PictureInfo> pictureInfos, List<int> questionnaireIDs, PictureResult pictureResult)
            : this(pictureResult)
        {
            _pictureSet = pictureInfos;
            _questionnaireIDs = questionnaireIDs;

            if (_questionnaireIDs == null)
            {
                _questionnaireNames = string.Empty;
                return;
            }

            // Each ID is looked up through Questionnaire.GetByID and the names are joined, so IDs
            // 3 and 8 naming A and B give "A, B".
            _questionnaireNames = string.Join(", ", _questionnaireIDs.Select(id => Questionnaire.GetByID(id)).Select(q => q.Name));
        }

        #endregion


        #region - Properties -


        /// <summary>
        /// ID is effectively read only; assignments are ignored.
        /// </summary>
        public override int ID
        {
            get { return base.ID; }
            set { }
        }

        public override string Name
        {
            // Built on first read and cached in _name, so Number 2 gives the picture text followed
            // by " 2", and later changes to Number do not alter it. A name already assigned by a
            // factory is returned as is.
            get { return _name ?? (_name = string.Format("{0} {1}", Resources.CommonTexts_Picture, Number)); }
        }

        public byte Number { get; set; }


        public IList<int> QuestionnaireIDs
        {
            get { return _questionnaireIDs; }
        }


        public string Questionnaires
        {
            // The join runs only when the field is null; the constructors start it at an empty
            // string.
            get { return _questionnaireNames ?? (_questionnaireNames = string.Join(", ", _questionnaireIDs.Select(id => Questionnaire.GetByID(id)).Select(q => q.Name))); }
        }

        public PictureResult Result
        {
            get { return _pictureResult; }
        }

        public List<PictureInfo> PictureSet
        {
            get { return _pictureSet; }
        }

        public int PictureSetCount
        {
            get { return _pictureSet.Count; }
        }

        public long Size
        {
            get { return _pictureSet.Sum(p => p.Size); }
        }


        public DateTime TakeDate
        {
            // The latest TakeDate across the pictures; Max needs a non-empty list.
            get { return _pictureSet.Max(p => p.TakeDate); }
        }

        public PictureData Data
        {
            // Null when there is no list; otherwise the first picture's data, which requires at
            // least one element.
            get { return _pictureSet?[0].Data; }
        }

        public bool IsSynchronized
        {
            get
            {
                // A null list gives false here and in IsFileAvailable. An empty list gives false
                // here but true there, because All holds for no elements.
                return _pictureSet?.Any(p => p.IsSynchronized) == true;
            }
        }


        public bool IsFileAvailable
        {
            get
            {
                return _pictureSet?.All(p => p.IsFileAvailable) == true;
            }
        }

        #endregion


        #region - Public methods -

        public void ReplacePicture(PictureInfo picture)
        {
            UpdatePictureSet(new List<PictureInfo> { picture }, null);
        }

        public void DefinePicture(PictureInfo picture, string questionnaireNames)
        {
            UpdatePictureSet(new List<PictureInfo> { picture }, questionnaireNames);
        }

        public void DefinePictureSet(List<PictureInfo> pictures, string questionnaireNames)
        {
            UpdatePictureSet(pictures, questionnaireNames);
        }

        internal void ClearPictureSet()
        {
            UpdatePictureSet(null, null);
        }

        internal void SetResult(PictureResult result)
        {
            _pictureResult = result;
        }

        private void UpdatePictureSet(List<PictureInfo> pictures, string questionnaireNames)
        {
            // The previous list object is emptied before it is replaced, so a reference obtained
            // earlier through PictureSet ends up empty.
            if (_pictureSet != null)
            {
                _pictureSet.Clear();
            }

            _pictureSet = pictures;

            // A null name string keeps the existing names, which is how ReplacePicture and
            // ClearPictureSet leave the questionnaire text alone.
            if (questionnaireNames != null)
            {
                _questionnaireNames = questionnaireNames;
            }
        }

        #endregion


        #region - Static -

        public static IRPictureSetInfo CreateIRPictureSetInfo(byte number, List<PictureInfo> pictureInfos = null, List<int> questionnaireIDs = null, PictureResult result = PictureResult.None)
        {
            // Either list selects the list constructor; with only pictures, the names stay empty.
            // The number is stored both as _id and as Number.
            if (pictureInfos != null || questionnaireIDs != null)
            {
                return new IRPictureSetInfo(pictureInfos, questionnaireIDs, result)
                {
                    _id = number,
                    Number = number
                };
            }
            return new IRPictureSetInfo(result)
            {
                _id = number,
                Number = number
            };
        }

        public static IRPictureSetInfo CreateIRPictureSetInfo(string name, string url, string filePath)
        {
            var pictures = new List<PictureInfo>();

            var pictureInfo = PictureInfo.CreatePictureInfo(name, url);
            // The single picture is numbered 1 and gets file info only when the file exists. _name
            // is set so that Name returns the given name, while _id and Number are not assigned.
            pictureInfo.Number = (byte)1;

            if (System.IO.File.Exists(filePath))
            {
                pictureInfo.SetFileInfo(new System.IO.FileInfo(filePath));
            }

            pictures.Add(pictureInfo);

            return new IRPictureSetInfo(pictures, null, PictureResult.None)
            {
                _name = name
            };
        }

        #endregion


        #region - JSON -

        protected override void OnWriteJson(Newtonsoft.Json.JsonTextWriter writer)
        {
            base.OnWriteJson(writer);

            writer.WritePropertyValue("Number", Number);
            writer.WritePropertyValue("Questionnaires", this.Questionnaires);
            writer.WritePropertyValue("Result", Result);

            // The list is omitted when null, so reading leaves _pictureSet as the constructor left
            // it.
            if (PictureSet != null)
            {
                writer.WritePropertyList("PictureSet", PictureSet);
            }
        }

        protected override void OnReadJson(JsonTextReader reader, string currentProperty)
        {
            switch (currentProperty)
            {
                case "Number":
                    byte number;
                    if (reader.TryReadPropertyValue<byte>(out number))
                    {
                        Number = number;
                    }
                    break;

                case "Questionnaires":
                    string questionnaires;
                    if (reader.TryReadPropertyValue<string>(out questionnaires))
                    {
                        // Only the names are restored; _questionnaireIDs is readonly and keeps the
                        // value from construction.
                        _questionnaireNames = questionnaires;
                    }
                    break;

                case "Result":
                    byte pictureResult;
                    if (reader.TryReadPropertyValue<byte>(out pictureResult))
                    {
                        _pictureResult = (PictureResult)pictureResult;
                    }
                    break;

                case "PictureSet":
                    _pictureSet = reader.ReadList<PictureInfo>().ToList();
                    break;

                default:
                    base.OnReadJson(reader, currentProperty);
                    break;
            }
        }

        #endregion
    }
}
