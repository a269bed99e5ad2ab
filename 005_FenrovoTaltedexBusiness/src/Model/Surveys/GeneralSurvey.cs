using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.ComponentModel;

using Newtonsoft.Json;

using Fenrovo.CompactFramework.Serialization;
using Fenrovo.CompactFramework.BusinessObjects; using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework;

using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Data;
using System.Linq;

namespace Fenrovo.Taltedex.Business.Model.Surveys
{
	/// <summary>
	/// Contiene las respuestas para una encuesta que ya ha sido completada
	/// </summary>
	public class GeneralSurvey : TaltedexBusinessObject<GeneralSurvey>
	{
		#region Attributes & Properties

		/// <summary>
		/// A record is identified by VisitID and QuestionID together; ID is an alias of QuestionID.
		/// </summary>
		private int _visitID;
		private string _answer;
		private int _questionID;
		// The key the record was read with; an update or delete finds its row by it.
		private int _storedVisitID, _storedQuestionID;
		
		public const string VisitIDProperty = "VisitID";
		public const string AnswerProperty = "Answer";
		public const string QuestionIDProperty = "QuestionID";
    
        /// <summary>
        /// Maximum allowed lenght
        /// </summary>
		public const int AnswerMaxLength = 50;

		protected GeneralSurvey()
		{
		}

		public string Answer
		{
			get
			{
				return _answer;
			}
			set
			{
				// An answer longer than 50 characters is still stored. The setter only records a
				// property error, and a valid value clears it with an empty string.
				if (_answer != value)
				{
					_answer = value;
					// Validar la longitud del valor
					
					if (!string.IsNullOrEmpty(_answer) && _answer.Length > AnswerMaxLength)
						SetPropertyError(AnswerProperty, string.Format(Business.Properties.Resources.BusinessObject_InvalidPropertyLength, GetFriendlyName(AnswerProperty), AnswerMaxLength));
					else
						SetPropertyError(AnswerProperty, string.Empty);

					// Notificar el cambio en el valor de la propiedad
					this.OnPropertyChanged(AnswerProperty);
				}
			}
		}
		
		public int QuestionID
		{
			get
			{
				return _questionID;
			}
			set
			{
				if (_questionID != value)
				{
					_questionID = value;
					this.OnPropertyChanged(QuestionIDProperty);
				}
			}
		}
		
		/// <summary>
		/// Setting ID also sets QuestionID and raises its change notification.
		/// </summary>
		public override int ID
		{
			get
			{
				return QuestionID;
			}
			set
			{
				QuestionID = value;
			}
		}

		public int VisitID
		{
			get
			{
				return _visitID;
			}
			set
			{
				if (_visitID != value)
				{
					_visitID = value;
					this.OnPropertyChanged(VisitIDProperty);
				}
			}
		}
	
		#endregion

		#region Business Methods

		/// <summary>
		/// Marked Added and dirty, so Save will issue an INSERT.
		/// </summary>
		public static GeneralSurvey CreateNew()
		{
			return new GeneralSurvey()
			{
				OriginalState = ObjectState.Added,
				Dirty = true
			};
		}

		public static BindingList<GeneralSurvey> GetByVisitID(int visitID)
		{
			return GeneralSurvey.GetByFilter(PropertyEquals(VisitIDProperty, visitID), () => new GeneralSurvey(), GetSelectQuery);
		}

		public static GeneralSurvey GetByIDAndVisitID(int questionID, int visitID)
		{
			return GeneralSurvey.GetByFilter(PropertyEquals(QuestionIDProperty, questionID).And(PropertyEquals(VisitIDProperty, visitID)), () => new GeneralSurvey(), GetSelectQuery).FirstOrDefault();
		}

		/// <summary>
		/// Retrieves a collection with question/answer pairs for a certain client visit
		/// </summary>
		/// <param name="visitID"></param>
		/// <returns></returns>
		public static System.Collections.Generic.IDictionary<int, string> GetSurveyAnswers(int visitID)
		{
			// The query filters on VisitID only. Each QuestionID should therefore appear once per
			// visit, or the dictionary cannot hold every row.
			return DataContext.Database.ExecuteDictionary<int, string>(
				"SELECT QuestionID, Answer FROM _GeneralSurvey WHERE VisitID = @visitID",
					new System.Data.Common.DbParameter[] { DataContext.Database.CreateParameter("@visitID", DbType.Int32, visitID) }
				);
		}
		
		/// <summary>
		/// Save changes in an instance by inserting, updating or deleting the associated record in database
		/// </summary>
		/// <param name="instance"></param>
		/// <returns></returns>
		public static GeneralSurvey Save(GeneralSurvey instance)
		{
			if (instance == null)
				throw new ArgumentNullException("instance");

			// Ignorar el proceso si no existen datos que salvar
			if (instance.State == ObjectState.Unchanged)
				return instance;

			// Finalizar la edición antes de persistir el registro
			if (instance.IsEdit) instance.EndEdit();

			// Conservar el ID del elemento ya que el resto de sentencias necesita esta información
			int Id = instance.ID;
			// The Added, Modified and Deleted states pick a query. Any other state that is not
			// Unchanged reaches ExecuteNonQuery with a null query.
			string insertQuery = null;
			// Recuperar la sentencia SQL para salvar el registro
			if (instance.State == ObjectState.Added)
				insertQuery = GetInsertQuery();
			else if (instance.State == ObjectState.Modified)
				insertQuery = GetUpdateQuery();
			else if (instance.State == ObjectState.Deleted)
				insertQuery = GetDeleteQuery();
			
			// Crear el conjunto de parámetros con los valores actuales
			IList<DbParameter> parameterList = new List<DbParameter>()
                {
					DataContext.Database.CreateParameter(DirtyProperty, DbType.Boolean, instance.Dirty),
					DataContext.Database.CreateParameter(VisitIDProperty, DbType.Int32, instance.VisitID),
					DataContext.Database.CreateParameter(QuestionIDProperty, DbType.Int32, Id),
					DataContext.Database.CreateParameter(AnswerProperty, DbType.String, instance.Answer),
					DataContext.Database.CreateParameter("StoredVisitID", DbType.Int32, instance._storedVisitID),
					DataContext.Database.CreateParameter("StoredQuestionID", DbType.Int32, instance._storedQuestionID),
                };
			// The update and delete find the row by the key it was read with, so a changed VisitID
			// or QuestionID moves the row rather than missing it.
			DataContext.Database.ExecuteNonQuery(insertQuery, parameterList.ToArray());
			
			// Recargar la instancia actual para obtener datos generados en la base de datos
			instance = GeneralSurvey.GetByIDAndVisitID(Id, instance.VisitID);

			return instance;
		}
        
        public static void SaveAnswer(int visitID, int questionID, string answer)
        {
            // SQLite INSERT OR REPLACE overwrites any earlier answer for the same visit and
            // question, if those two columns form a unique key. It always marks the row dirty.
            string insertQuery = "INSERT OR REPLACE INTO [_GeneralSurvey] (VisitID, QuestionID, Answer, [_DIRTY]) VALUES ( @visitID, @questionID, @answer, 1)";
			IList<DbParameter> parameterList = new List<DbParameter>()
                {
					DataContext.Database.CreateParameter("@visitID", DbType.Int32, visitID),
					DataContext.Database.CreateParameter("@questionID", DbType.Int32, questionID),
					DataContext.Database.CreateParameter("@answer", DbType.String, answer)
                };
			DataContext.Database.ExecuteNonQuery(insertQuery, parameterList.ToArray());
        }
		#endregion

		#region Database Mapping

		/// <summary>
		/// Initialize the current instance
		/// </summary>
		/// <param name="record">The <see cref="IDataRecord"/> object to initialize the current instance with</param>
		protected override void Initialize(IDataRecord record)
		{
			// The column order must match GetSelectQuery. A NULL Answer in the database makes
			// GetString throw.
			_dirty = record.GetBoolean(0);
			_storedVisitID = _visitID = record.GetInt32(1);
			_storedQuestionID = _questionID = record.GetInt32(2);
			_answer = record.GetString(3);
		}

		/// <exclude />
		private static string GetSelectQuery()
		{
			return "SELECT [_Dirty], [VisitID], [QuestionID], [Answer] FROM [_GeneralSurvey]";
		}

		/// <exclude />
		private static string GetInsertQuery()
		{
			return "INSERT INTO [_GeneralSurvey]([_Dirty], [VisitID], [QuestionID], [Answer]) VALUES (@Dirty, @VisitID, @QuestionID, @Answer)";
		}

		/// <exclude />
		private static string GetUpdateQuery()
		{
			return "UPDATE [_GeneralSurvey] SET [_Dirty] = @Dirty, [VisitID] = @VisitID, [QuestionID] = @QuestionID, [Answer] = @Answer WHERE [VisitID] = @StoredVisitID AND [QuestionID] = @StoredQuestionID";
		}

		/// <exclude />
		private static string GetDeleteQuery()
		{
			return "DELETE FROM [_GeneralSurvey] WHERE [VisitID] = @StoredVisitID AND [QuestionID] = @StoredQuestionID";
		}

		#endregion
	}
}
