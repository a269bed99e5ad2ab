/*
 * Loads answer rows from the _Answers table into mostly read-only objects, either by ID or as
 * filtered and optionally sorted lists. Each static lookup hands the base class a factory for the
 * protected constructor and GetSelectQuery. The base class then calls Initialize to fill each
 * object from a row by column position. Only AnswerClassID can be set, and it raises a change
 * notification. Class resolves the owning AnswerClass again on every access.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.Serialization;
using Fenrovo.CompactFramework.ComponentModel;

namespace Fenrovo.Taltedex.Business.Model.Questionnaires
{
    public class Answer : NamedBusinessObject<Answer>
    {
        private int _value;
        private int _answerClassID;
        private Int32 _position;
        private Nullable<Int32> _parentID;

        public const string AnswerClassIDProperty = "AnswerClassID";
        public const int NameMaxLength = 50;
        public const String PositionProperty = "Position";


        protected Answer()
        {
        }

        /// <summary>
        /// Obtiene el valor de la respuesta, el cual puede hacer referencia a un proveedor o a un tipo de selección.
        /// </summary>
        public int Value
        {
            get { return _value; }
        }

        /// <summary>
        /// Gets or sets clase de respuesta a la que pertenece.
        /// </summary>
        public int AnswerClassID
        {
            get { return _answerClassID; }
            set 
            {
                if(_answerClassID != value)
                {
                    _answerClassID = value;
                    OnPropertyChanged(AnswerClassIDProperty);
                }
            }
        }

        /// <summary>
        /// Obtiene la posición dentro de la clase de respuesta.
        /// </summary>
        public Int32 Position
        {
            get { return _position; }
        }

        /// <summary>
        /// Obtiene el identificador de la respuesta padre.
        /// </summary>
        public Nullable<Int32> ParentID
        {
            get { return _parentID; }
        }


        #region Static Methods

        public static Answer GetByID(int id)
        {
            return GetByID(id, () => new Answer(),GetSelectQuery, true);
        }

        public static List<Answer> GetList(IFilterSpecification<Answer> filterSpecification)
        {
            return GetList(filterSpecification, () => new Answer(), GetSelectQuery);
        }

        public static List<Answer> GetList(IFilterSpecification<Answer> filterSpecification, IEnumerable<Fenrovo.CompactFramework.ComponentModel.PropertySortDescriptor> sortDescriptors)
        {
            return GetList(filterSpecification, () => new Answer(), GetSelectQuery, sortDescriptors);
        }

        /// <summary>
        /// Reads by ordinal, so the column order must match GetSelectQuery: dirty flag, ID, name,
        /// value, class ID, nullable parent ID, then position and status mask. Column 1 is kept as
        /// whatever object the data record returns, not converted to int.
        /// </summary>
        protected override void Initialize(IDataRecord record)
        {
            _dirty = record.GetBoolean(0);
            _newID = record[1];
            _name = record.GetString(2);
            _value = record.GetInt32(3);
            _answerClassID = record.GetInt32(4);
            _parentID = record.IsDBNull(5) ? (Nullable<int>)null : record.GetInt32(5);
            // A row with only six columns leaves Position at 0 and the status mask unchanged; the
            // query in this class always supplies eight.
            if (record.FieldCount > 6)
            {
                _position = record.GetInt32(6);
                // The status mask is read as a byte and cast to the flags enum.
                _statusMask = (StatusMaskFlags)record.GetByte(7);
            }
        }

        private static String GetSelectQuery()
        {
            return "SELECT [_Dirty], [ID], [Name], [Value], [AnswerClassID], [ParentID],  [Position], [StatusMask] FROM [_Answers]";
        }

        internal static Answer CreateFromRecord(IDataRecord record)
        {
            Answer answer = new Answer();
            answer.Initialize(record);
            return answer;
        }

        #endregion

        #region Dynamic answers

        public AnswerClass Class
        {
            // Not cached: each read calls AnswerClass.GetByID with the current AnswerClassID.
            get { return AnswerClass.GetByID(this.AnswerClassID); }
        }

        /// <summary>
        /// Holds the raw column-1 value. AnswerClass compares it with Object.Equals and converts it
        /// with Convert.ToInt32, so the boxed type it arrives with affects both.
        /// </summary>
        private Object _newID;
        public Object ID
        {
            get { return _newID; }
        }
        
        #endregion

    }
}
