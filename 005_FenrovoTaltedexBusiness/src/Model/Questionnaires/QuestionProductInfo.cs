/*
 * Read-only business object loaded from the _QProductInfo table. GetByID gives the base class a
 * factory and the select query, and Initialize fills the private fields from each record by column
 * position. Nothing here sets the fields after loading, so every property only reads. AnswerClass
 * is looked up again from the stored AnswerClassID on every access rather than held.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Text;
using Newtonsoft.Json;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.Taltedex.Business.Data;

namespace Fenrovo.Taltedex.Business.Model.Questionnaires
{
	public class QuestionProductInfo : TaltedexBusinessObject<QuestionProductInfo>
	{
		#region Fields
		private Int32 _position;
		private string _name;
		private Int32 _answerClassID;

		public const String PositionProperty = "Position";
		public const String NameProperty = "Name";
        public const String AnswerClassIDProperty = "AnswerClassID";
		#endregion

		#region Properties
		public const Int32 NameMaxLength = 50;
		#endregion

		#region Constructors
		
		/// <summary>
		/// Protected, so instances come only from GetByID, CreateNew or derived classes, and each
		/// one is filled by Initialize.
		/// </summary>
		protected QuestionProductInfo() 	: base()
		{
		}

		#endregion

		#region Properties
		public Int32 Position
		{
			get
			{
				return _position;
			}
		}

		public string Name
		{
			get
			{
				return _name;
			}
		}

		public Int32 AnswerClassID
		{
			get
			{
				return _answerClassID;
			}
		}

        public AnswerClass AnswerClass
		{
			// Nothing is cached: each get calls AnswerClass.GetByID again.
			get { return AnswerClass.GetByID(this.AnswerClassID); }
		}

		#endregion

		#region GetByID methods

		public static QuestionProductInfo GetByID(int id)
		{
			return TaltedexBusinessObject<QuestionProductInfo>.GetByID(id, () => {
				return new QuestionProductInfo();
			}, GetSelectQuery, true);
		}
		#endregion

		#region Queries
		
		internal static string GetSelectQuery()
		{
            return @"SELECT [LUID], [_DIRTY], [ID], [Position], [Name], [AnswerClassID], [StatusMask] FROM [_QProductInfo]";
        }

		#endregion

		/// <summary>
		/// Builds an instance directly from a record the caller already holds, without a query or
		/// any cache step.
		/// </summary>
		internal static QuestionProductInfo CreateNew(IDataRecord record)
		{
			var item = new QuestionProductInfo();
			item.Initialize(record);
			return item;
		}

		
		#region Initialize from record

		/// <summary>
		/// Reads by ordinal, so columns 0 to 6 must stay in GetSelectQuery's order: LUID, dirty
		/// flag, ID, Position, Name, AnswerClassID, StatusMask. StatusMask is read as a byte and
		/// cast to the flags type.
		/// </summary>
		protected override void Initialize(System.Data.IDataRecord record)
		{
			_luid = record.GetInt32(0);
			_dirty = record.GetBoolean(1);
			_id = record.GetInt32(2);
			_position = record.GetInt32(3);
			_name = record.GetString(4);
			_answerClassID = record.GetInt32(5);
			_statusMask = (StatusMaskFlags)record.GetByte(6);
		}

		#endregion

	}
}
