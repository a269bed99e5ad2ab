/*
 * Loads the picture tags from one table and gives the active ones of one category, for visit,
 * questionnaire and image-recognition pictures. All reads go through the base GetByID and GetList,
 * with the shared select query and Initialize.
 */
using System.Collections.Generic;
using System.Data;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.ComponentModel;

namespace Fenrovo.Taltedex.Business.Model.Pictures
{
    /// <summary>
    /// A tag that can be put on a picture, from [_ImageTags]. Category tells where the tag may be
    /// used: visit pictures, questionnaire pictures or image-recognition pictures.
    /// </summary>
    public class PictureTag : NamedBusinessObject<PictureTag>
    {
        public const string CategoryProperty = "Category";

        /// <summary>
        /// These are the values stored in the Category column that GetByCategory compares against.
        /// </summary>
        public const byte VisitCategory = 1;
        public const byte QuestionnaireCategory = 2;
        public const byte IRCategory = 3;

        private byte _category;

        protected PictureTag()
        {
        }

        public byte Category
        {
            get { return _category; }
        }

        public static PictureTag GetByID(int id)
        {
            return GetByID(id, () => new PictureTag(), GetSelectQuery, true);
        }

        public static List<PictureTag> GetList(IFilterSpecification<PictureTag> filterSpecification)
        {
            return TaltedexBusinessObject<PictureTag>.GetList(filterSpecification, () => new PictureTag(), GetSelectQuery);
        }

        public static List<PictureTag> GetVisitPictureTags()
        {
            return GetByCategory(VisitCategory);
        }

        public static List<PictureTag> GetQuestionnairePictureTags()
        {
            return GetByCategory(QuestionnaireCategory);
        }

        public static List<PictureTag> GetIRPictureTags()
        {
            return GetByCategory(IRCategory);
        }

        private static List<PictureTag> GetByCategory(byte category)
        {
            // Both conditions must hold: the category matches and ActiveObjectFilter is satisfied.
            return GetList(PropertyEquals(CategoryProperty, category).And(ActiveObjectFilter));
        }

        protected override void Initialize(IDataRecord record)
        {
            // Ordinals follow GetSelectQuery: ID, Name, Category, StatusMask. StatusMask is read
            // as a byte and cast to the flags.
            _id = record.GetInt32(0);
            _name = record.GetString(1);
            _category = record.GetByte(2);
            _statusMask = (StatusMaskFlags)record.GetByte(3);
        }

        private static string GetSelectQuery()
        {
            return "SELECT [ID], [Name], [Category], [StatusMask] FROM [_ImageTags]";
        }
    }
}
