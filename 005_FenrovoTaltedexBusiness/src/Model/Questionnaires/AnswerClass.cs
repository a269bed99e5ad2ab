/*
 * Loads answer classes from the _AnswerClasses table and works out, for each class, the list of
 * answers a user can choose from, cached against a process-wide customer context.
 * SetContextCustomerID updates static customer and filter fields and bumps a counter. GetAnswers
 * compares its per-instance copies against those statics and reloads when they differ. Classes
 * that have an AnswerClassInfo take dynamic answers from it for the current customer; the rest
 * query Answer rows by class ID, optionally only active ones, ordered by position and name.
 * DefaultAnswer, CanBeAnswered, GetNamedItems and PrepareAnswers all build on GetAnswers, so the
 * context set beforehand decides what they see.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Linq;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.Serialization;
using Fenrovo.Taltedex.Business.Model.Products;
using Fenrovo.Taltedex.Business.Model.Customers;
using Fenrovo.Taltedex.Business.Model.Sales;
using Fenrovo.CompactFramework.ComponentModel;

namespace Fenrovo.Taltedex.Business.Model.Questionnaires
{
    /// <summary>
    /// Clases de respuestas.
    /// </summary>
    public class AnswerClass : NamedBusinessObject<AnswerClass>
    {
        /// <summary>
        /// Shared by every instance and set by SetContextCustomerID; starts as true, so only active
        /// answers are loaded until a caller passes false.
        /// </summary>
        private static bool _contextFilterActive = true;

        private byte _type;
        private Nullable<int> _defaultAnswerID;
        private Nullable<int> _parentAnswerClassID;

        public const string TypeProperty = "Type";
        public const string DefaultAnswerIDProperty = "DefaultAnswerID";
        public const int NameMaxLength = 50;

        protected AnswerClass()
        {
        }

        /// <summary>
        /// Obtiene el tipo.
        /// </summary>
        public byte Type
        {
            get { return _type; }
        }
        /// <summary>
        /// Obtiene el tipo.
        /// </summary>
        public AnswerTypes AnswerType
        {
            // Casts the stored byte directly; a byte with no matching enum member falls to the
            // default branch of CanBeAnswered and IsValidAnswer.
            get { return (AnswerTypes)_type; }
        }
        /// <summary>
        /// Obtiene el identificador de la respuesta persoalizada por defecto.
        /// </summary>
        public Nullable<int> DefaultAnswerID
        {
            get { return _defaultAnswerID; }
        }

        /// <summary>
        /// Obtiene el identificador de la clase de respuesta padre.
        /// </summary>
        public Nullable<int> ParentAnswerClassID
        {
            get { return _parentAnswerClassID; }
        }

        /// <summary>
        /// Obtiene la respuesta personalizada por defecto.
        /// </summary>
        public Answer DefaultAnswer
        {
            get
            {
                // Searches the current GetAnswers list rather than loading the answer by ID, so a
                // default answer missing from that list yields null.
                if (!DefaultAnswerID.HasValue)
                    return null;
                // Object.Equals on the boxed Answer.ID matches only when that ID is a boxed Int32
                // with the same value.
                return GetAnswers().FirstOrDefault(e => Object.Equals(e.ID, DefaultAnswerID.Value));
            }
        }

        private AnswerClassInfo _answerClassInfo;
        public AnswerClassInfo AnswerClassInfo
        {
            get
            {
                // _hasClassInfo has three states: null means not yet looked up, false means looked
                // up and absent (so no second query), true means the info is cached here.
                if (_answerClassInfo != null)
                {
                    return _answerClassInfo;
                }
                if (_hasClassInfo != null && !_hasClassInfo.Value)
                {
                    return null;
                }
                _answerClassInfo = Fenrovo.Taltedex.Business.Model.Questionnaires.AnswerClassInfo.GetByID(this.ID);
                _hasClassInfo = _answerClassInfo != null;
                return _answerClassInfo;
            }
        }

        private Nullable<bool> _hasClassInfo;
        /// <summary>
        /// True when this class's answers come from AnswerClassInfo. The first call triggers the
        /// lookup through the AnswerClassInfo property; later calls read the cached flag.
        /// </summary>
        private bool HaveDynamicAnswers()
        {
            if (_hasClassInfo != null)
            {
                return _hasClassInfo.Value;
            }
            else
            {
                return this.AnswerClassInfo != null;
            }
        }

        /// <summary>
        /// Indica si la clase es un tipo que admite respuestas y al menos una respuesta asociada
        /// </summary>
        public bool CanBeAnswered()
        {

            // Free-entry types are always answerable. Choice types need at least one answer in the
            // current list, and checking this loads it through GetAnswers. Any other type is not
            // answerable.
            switch (this.AnswerType)
            {
                //Tipos que admiten respuestas personalizadas
                case AnswerTypes.Integer:
                case AnswerTypes.Real:
                case AnswerTypes.Text:
                case AnswerTypes.Date:
                case AnswerTypes.BigText:
                case AnswerTypes.Time:
                case AnswerTypes.Barcode:
                case AnswerTypes.BarcodeIn:
                case AnswerTypes.BarcodeOut:
                    return true;

                //Tipos que admiten respuestas personalizadas y a la vez tienen al menos
                // una respuesta asignada
                case AnswerTypes.List:
                case AnswerTypes.Check:
                case AnswerTypes.CheckTitle:
                case AnswerTypes.CheckText:
                case AnswerTypes.Radio:
                case AnswerTypes.RadioTitle:
                case AnswerTypes.RadioText:
                    return this.GetAnswers().Count > 0;

                default:
                    return false;
            }
        }

        #region Static Methods

        public static AnswerClass GetByID(int id)
        {
            return GetByID(id, () => new AnswerClass(),GetSelectQuery, true);
        }

        public static List<AnswerClass> GetList(IFilterSpecification<AnswerClass> filterSpecification)
        {
            return GetList(filterSpecification, () => new AnswerClass(), GetSelectQuery);
        }

        protected override void Initialize(IDataRecord record)
        {
            _dirty = record.GetBoolean(0);
            _id = record.GetInt32(1);
            _name = record.GetString(2);
            _type = record.GetByte(3);
            _defaultAnswerID = record.IsDBNull(4) ? (Nullable<int>)null : record.GetInt32(4);
            _parentAnswerClassID = record.IsDBNull(5) ? (Nullable<int>)null : record.GetInt32(5);

        }


        private static String GetSelectQuery()
        {
            return "SELECT [_Dirty], [ID], [Name], [Type], [DefaultAnswerID], [ParentAnswerClassID] FROM [_AnswerClasses]";
        }

        /// <summary>
        /// Stablece el cliente actual y el filtro a utilizar.
        /// </summary>
        /// <param name="customerID">Identificador del cliente.</param>
        /// <param name="filterActive">Indica si sólo se obtendrán respuestas dinámicas activas.</param>
        public static void SetContextCustomerID(int customerID, bool filterActive)
        {
            // These fields are static, so the new context applies to every AnswerClass instance at
            // once.
            _contextCustomerID = customerID;
            _contextFilterActive = filterActive;
            // The counter changes even when the same customer ID is set again, which forces
            // dynamic answer lists to reload on their next GetAnswers call.
            _changeCustomerCount++;
        }

        public bool IsValidAnswer(String response)
        {
            // BarcodeIn accepts only a barcode that resolves to a product ID greater than zero.
            // BarcodeOut accepts only a barcode that resolves to no product. Every other type
            // accepts any text.
            switch (AnswerType)
            {
                case AnswerTypes.BarcodeIn:
                    Nullable<int> productID = ProductInfo.GetProductIDByBarcode(response);
                    return productID.HasValue && (productID > 0);
                case AnswerTypes.BarcodeOut:
                    return !ProductInfo.GetProductIDByBarcode(response).HasValue;
                default:
                    return true;
            }
        }

        #endregion

        private bool _answersFilterActive = true;
        private List<Answer> _answers = null;
        /// <summary>
        /// Obtiene la lista de respuestas de esta clase de respuestas, especificada por el cliente actual.
        /// </summary>
        public List<Answer> GetAnswers()
        {
            if (HaveDynamicAnswers())
            {
                // A dynamic list reloads when it was never loaded, after any SetContextCustomerID
                // call (counter differs), when the customer differs, or when the active filter
                // differs.
                if ((_answers == null) || (_answersChangeCustomerCount != _changeCustomerCount) || (_answersCustomerID != _contextCustomerID)
                    || (_answersFilterActive != _contextFilterActive))
                {
                    _answers = AnswerClassInfo.GetDynamicAnswers(_contextCustomerID, _contextFilterActive);
                    _answersCustomerID = _contextCustomerID;
                    _answersChangeCustomerCount = _changeCustomerCount;
                    _answersFilterActive = _contextFilterActive;
                }
            }
            else
            {
                // Static lists do not depend on the customer, so only the first load or a change
                // of the active filter reloads them.
                if (_answers == null || _answersFilterActive != _contextFilterActive)
                {
                    IFilterSpecification<Answer> _filter = BusinessObjectBase<Answer>.PropertyEquals(Answer.AnswerClassIDProperty, this.ID);
                    if (_contextFilterActive)
                    {
                        // With the filter active, only answers whose status mask matches Active
                        // are kept.
                        _filter = _filter.And(BusinessObjectBase<Answer>.PropertyMatchMask(StatusMaskProperty, StatusMaskFlags.Active));
                    }
                    _answers = Answer.GetList(_filter, new PropertySortDescriptor[] {
                        new PropertySortDescriptor("Position", SortDirection.Ascending),
                        new PropertySortDescriptor(NameProperty, SortDirection.Ascending)});
                    // Sorts again in memory by Position, then by Name ignoring case, so the final
                    // order does not depend on how the query applied the sort descriptors.
                    _answers.Sort(new Comparison<Answer>(CompareAnswers));
                    _answersFilterActive = _contextFilterActive;
                }
            }
            return _answers;
        }

        private List<NamedItem> _namedItems = null;
        private List<Answer> _namedItemsAnswers = null;
        /// <summary>
        /// Cached with the answers they were made from, and made again when GetAnswers reloads
        /// them for another customer or filter.
        /// </summary>
        public List<NamedItem> GetNamedItems()
        {
            List<Answer> answers = this.GetAnswers();
            // This is a reference comparison. GetAnswers returns the same list object until it
            // reloads, so a different list means the items must be rebuilt.
            if (_namedItems != null && _namedItemsAnswers == answers)
            {
                return _namedItems;
            }
            _namedItemsAnswers = answers;
            _namedItems = new List<NamedItem>();
            // When the display field must be saved, each item's ID is the hash code of the answer
            // name, so two answers with the same name get the same ID. Otherwise the answer ID is
            // converted to int.
            if (this.AnswerClassInfo?.NeedSaveDisplayField ?? false)
            {
                _namedItems = answers
                    .Select(answer => new NamedItem(answer.Name.GetHashCode(), answer.Name) { StatusMask = answer.StatusMask }).ToList();
            }
            else
            {
                _namedItems = answers
                    .Select(answer => new NamedItem(Convert.ToInt32(answer.ID), answer.Name) { StatusMask = answer.StatusMask }).ToList();
            }
            return _namedItems;
        }

        private static int _contextCustomerID = 0;
        private static int _changeCustomerCount = 0;
        private int _answersCustomerID = 0;
        private int _answersChangeCustomerCount = 0;

        /// <summary>
        /// Orders by Position ascending, then by Name ignoring case. Example: (2,"b"), (1,"z"),
        /// (2,"A") sorts as "z", "A", "b".
        /// </summary>
        private int CompareAnswers(Answer answer1, Answer answer2)
        {
            if (answer1.Position < answer2.Position)
                return -1;
            if (answer1.Position > answer2.Position)
                return 1;
            return String.Compare(answer1.Name, answer2.Name, true);
        }

        public bool PrepareAnswers()
        {
            bool mustShow = false;
            // Non-null only if DefaultAnswerID is set and matches an answer in the current list;
            // evaluating it calls GetAnswers whenever DefaultAnswerID is set.
            if (DefaultAnswer != null)
            {
                mustShow = true;
            }
            else if (CanBeAnswered())
            {
                // Checks the cached field, not GetAnswers. For choice types, CanBeAnswered has
                // just loaded the list. For free-entry types, the field is non-null only if an
                // earlier call on this instance, including the DefaultAnswer check above, loaded
                // it.
                mustShow = (_answers != null);
            }
            return mustShow;
        }

        public bool NeedSaveDisplayField()
        {
            // A missing AnswerClassInfo counts as false.
            return this.AnswerClassInfo?.NeedSaveDisplayField ?? false;
        }
    }
}
