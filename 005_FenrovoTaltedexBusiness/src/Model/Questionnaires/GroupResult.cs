/*
 * Maps rows of the _GroupResults table, each linking a questionnaire result to a questionnaire
 * group with a delete flag and a pictures byte. The factories create instances in the New state.
 * GetByID and GetList load rows through GetSelectQuery and Initialize, which read columns by
 * position. Save picks an insert, an update or a physical delete from the object's state, the
 * Delete flag and the ID, then reloads the stored row by ID. JSON serialization writes the backing
 * fields under underscore-prefixed names, and OnReadJson reads them back.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using Newtonsoft.Json;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.Serialization;
using Fenrovo.Taltedex.Business.Data;
using System.Linq;

namespace Fenrovo.Taltedex.Business.Model.Questionnaires
{
	public class GroupResult : TaltedexBusinessObject<GroupResult>
	{
		#region [ Properties ]

		private int _questionnaireResultID;
		private int _questionnaireGroupID;
		private bool _delete;
		private byte _pictures;




		public const string QuestionnaireResultIDProperty = "QuestionnaireResultID";
		public const string QuestionnaireGroupIDProperty = "QuestionnaireGroupID";
		public const string DeleteProperty = "Delete";
		public const string PicturesProperty = "Pictures";




		public int QuestionnaireResultID
		{
			get { return _questionnaireResultID;}
			// The field is assigned and a change is announced only when the value differs and
			// OnPropertyChanging returns true. Because the value is passed by ref,
			// OnPropertyChanging can also replace it before it is stored.
			set {if (_questionnaireResultID != value && OnPropertyChanging(QuestionnaireResultIDProperty, ref value)) {_questionnaireResultID = value; OnPropertyChanged(QuestionnaireResultIDProperty); }}
		}

		public int QuestionnaireGroupID
		{
			get { return _questionnaireGroupID;}
			set {if (_questionnaireGroupID != value && OnPropertyChanging(QuestionnaireGroupIDProperty, ref value)) {_questionnaireGroupID = value; OnPropertyChanged(QuestionnaireGroupIDProperty); }}
		}

		public bool Delete
		{
			get { return _delete;}
			set {if (_delete != value && OnPropertyChanging(DeleteProperty, ref value)) {_delete = value; OnPropertyChanged(DeleteProperty); }}
		}

		public byte Pictures
		{
			get { return _pictures;}
			set {if (_pictures != value && OnPropertyChanging(PicturesProperty, ref value)) {_pictures = value; OnPropertyChanged(PicturesProperty); }}
		}



		#endregion [ Properties ]


		#region [ Business Methods ]

		protected GroupResult()
		{
		}


		public static GroupResult CreateNew()
		{
			// Marks the object as New and dirty, so a later Save inserts it with a fresh ID from
			// DbCounter.
			return new GroupResult() { OriginalState = ObjectState.New, Dirty = true };
		}
		public static GroupResult CreateNew(int questionnaireResultID, int questionnaireGroupID)
		{
			// Delete=false matches the field's default, so that setter does not fire. Only the two
			// ID setters raise change notifications.
			return new GroupResult() { OriginalState = ObjectState.New, Dirty = true, QuestionnaireResultID=questionnaireResultID,QuestionnaireGroupID=questionnaireGroupID,Delete=false };
		}

		public static GroupResult GetByID(int id)
		{
			return GetByID(id, () => new GroupResult(), GetSelectQuery, false);
		}

		public static List<GroupResult> GetList(IFilterSpecification<GroupResult> filterSpecification)
		{
			return GetList(filterSpecification, () => new GroupResult(), GetSelectQuery);
		}


        public static GroupResult GetByGroupID(int questionnaireResultID, int groupID)
        {
            // Combines both ID filters with And and returns the first match, or null if there is
            // none.
            return GetList(PropertyEquals(QuestionnaireResultIDProperty, questionnaireResultID).And(PropertyEquals(QuestionnaireGroupIDProperty, groupID))).FirstOrDefault();
        }

		/// <summary>
		/// Returns an unchanged instance as it is, and ends a pending edit before reading any
		/// values. A New instance already flagged Delete is never written and yields null. A New
		/// instance gets its ID from DbCounter and is inserted. A Changed instance keeps its ID and
		/// is updated. In every written case the row is then reloaded by savedId.
		/// </summary>
		public static GroupResult Save(GroupResult instance)
		{
			if (instance == null)
				throw new ArgumentNullException("instance");

			if (instance.State == ObjectState.None)
				return instance;

			if (instance.IsEdit)
				instance.EndEdit();


			// savedId starts as the existing ID and is replaced only for new objects.
			int savedId = instance.ID; string sqlCommand = null;

			if (instance.State == ObjectState.New)
			{
                if (instance.Delete)
                    return null;

				savedId = DbCounter.Current.GetNextValue();
				sqlCommand = GetInsertQuery();
			}
			else if (instance.State == ObjectState.Changed)
				sqlCommand = GetUpdateQuery();




			// Parameter names are the property-name constants. They must match the @ placeholders
			// in GetInsertQuery and GetUpdateQuery, or the statements fail to bind.
			IList<DbParameter> parameters = new List<DbParameter>()
											{
												DataContext.Database.CreateParameter(DirtyProperty      , DbType.Boolean, instance.Dirty                    ),
												DataContext.Database.CreateParameter(IDProperty         , DbType.Int32  , savedId                           ),
												DataContext.Database.CreateParameter(QuestionnaireResultIDProperty         , DbType.Int32  , instance.QuestionnaireResultID),
												DataContext.Database.CreateParameter(QuestionnaireGroupIDProperty         , DbType.Int32  , instance.QuestionnaireGroupID),
												DataContext.Database.CreateParameter(DeleteProperty         , DbType.Boolean  , instance.Delete),
												DataContext.Database.CreateParameter(PicturesProperty         , DbType.Byte  , instance.Pictures)
											};


            // New objects flagged Delete have already returned, so this branch is reached only by
            // a Changed object with a negative ID. That row is removed outright. A flagged object
            // with a non-negative ID instead goes through the update, which stores Delete = true.
            if (instance.Delete && savedId < 0)
            {
                DataContext.Database.ExecuteNonQuery("DELETE FROM _GroupResults WHERE ID = @ID",
                                                        DataContext.Database.CreateParameter(IDProperty, DbType.Int32, instance.ID));
            }
            else
            {
                DataContext.Database.ExecuteNonQuery(sqlCommand, parameters.ToArray());
            }

			// Reloads from the database so the caller gets the stored state rather than the
			// in-memory object.
			instance = GetByID(savedId);
			return instance;
		}

		#endregion [ Business Methods ]


		#region [ SqlCommands ]

		/// <summary>
		/// The column order here must match the positional reads in Initialize: 0 is _DIRTY, 1 is
		/// ID, and 5 is Pictures.
		/// </summary>
		private static string GetSelectQuery()
		{
			return "SELECT [_DIRTY], [ID], [QuestionnaireResultID], [QuestionnaireGroupID], [Delete], [Pictures] FROM [_GroupResults]";
		}

		private static string GetUpdateQuery()
		{
			// ID is both set and matched through the same @ID parameter, so the row's key stays
			// unchanged.
			return "UPDATE [_GroupResults] SET [_DIRTY] = @Dirty, [ID] = @ID, [QuestionnaireResultID] = @QuestionnaireResultID, [QuestionnaireGroupID] = @QuestionnaireGroupID, [Delete] = @Delete, [Pictures] = @Pictures WHERE [ID] = @ID";
		}

		private static string GetInsertQuery()
		{
			return "INSERT INTO [_GroupResults] ([_DIRTY], [ID], [QuestionnaireResultID], [QuestionnaireGroupID], [Delete], [Pictures] ) VALUES (@Dirty, @ID, @QuestionnaireResultID, @QuestionnaireGroupID, @Delete, @Pictures)";
		}

		#endregion [ SqlCommands ]


		#region [ DataAccess Members ]

		/// <summary>
		/// Writes the fields directly, bypassing the setters, so loading a row raises no change
		/// notifications.
		/// </summary>
		protected override void Initialize(IDataRecord record)
		{
			_dirty = record.GetBoolean(0);
			_id = record.GetInt32(1);

			_questionnaireResultID=record.GetInt32(2);
			_questionnaireGroupID=record.GetInt32(3);
			_delete=record.GetBoolean(4);
			_pictures=record.GetByte(5);
		}

		#endregion [ DataAccess Members ]

		#region [ Serialization ]

		protected override void OnWriteJson(JsonTextWriter writer)
		{
			base.OnWriteJson(writer);

			// These key names must match the cases in OnReadJson, or the values are passed to the
			// base class and lost.
			writer.WritePropertyValue("_questionnaireResultID", _questionnaireResultID         , 0);
			writer.WritePropertyValue("_questionnaireGroupID" , _questionnaireGroupID         , 0);
			writer.WritePropertyValue("_delete"          , _delete  , false);
			writer.WritePropertyValue("_pictures"          , _pictures  , (byte)0);
		}
		protected override void OnReadJson(JsonTextReader reader, string currentProperty)
		{
			switch (currentProperty)
			{
				case "_questionnaireResultID": reader.ReadPropertyValue(ref _questionnaireResultID); break;
				case "_questionnaireGroupID": reader.ReadPropertyValue(ref _questionnaireGroupID); break;
				case "_delete": reader.ReadPropertyValue(ref _delete); break;
				case "_pictures": reader.ReadPropertyValue(ref _pictures); break;
				// Unrecognized keys go to the base class, which handles the inherited fields.
				default: base.OnReadJson(reader, currentProperty); break;
			}
		}

		#endregion [ Serialization ]




        /// <summary>
        /// Counts the non-deleted rows in _QuestionResults for this result and group pair, and
        /// returns true when there is at least one.
        /// </summary>
        internal  bool HasQuestionResponses()
        {
            return DataContext.Database.ExecuteScalar<Int32>("SELECT COUNT(QuestionID) FROM _QuestionResults WHERE QuestionnaireResultID = @QuestionnaireResultID AND QuestionnaireGroupID = @QuestionnaireGroupID AND [DELETE] = 0 ",
                DataContext.Database.CreateParameter(QuestionnaireResultIDProperty, DbType.Int32, QuestionnaireResultID),
                DataContext.Database.CreateParameter(QuestionnaireGroupIDProperty, DbType.Int32, QuestionnaireGroupID)) > 0;
        }
	}
}
