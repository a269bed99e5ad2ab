using System;
using System.Collections.Generic;
using System.ComponentModel;
using Fenrovo.CompactFramework;
using System.Data;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.Taltedex.Business.Data;
using System.Linq;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.Taltedex.Business.Common;

namespace Fenrovo.Taltedex.Business.Model.AssetManagement
{
	/// <summary>
	/// Represents a survey of customer's fridge inventory made by visiting warehouse employee.
	/// </summary>
	public class AssetSurvey : TaltedexBusinessObject<AssetSurvey>, IDatabaseObject
	{
		public const string VisitIDProperty = "VisitID";
		public const string CustomerIDProperty = "CustomerID";
		public const string SurveyDateProperty = "SurveyDate";
		public const string CommentProperty = "Comment";
		public const int CommentMaxLength = 255;

		private int _visitID;
		private int _customerID;
		private DateTime _surveyDate;
		private string _comment;
		private AssetSurveyDetailCollection _details;

		/// <summary>
		/// Initializes a new instance of the AssetSurvey class.
		/// </summary>
		/// <remarks>
		/// This is the default constructor for the AssetSurvey class, and it requires you to use the CreateNew factory
		/// method to create new instances.
		/// </remarks>
		/// <seealso cref="CreateNew()" />
		protected AssetSurvey()
		{
		}

		/// <summary>
		/// Initializes a new instance of the AssetSurvey class, using the given instance to initialize the new instance.
		/// </summary>
		/// <param name="instance">
		/// An instance of the AssetSurvey class that will be used to initialize the new instance.
		/// </param>
		protected AssetSurvey(AssetSurvey instance)
			: base(instance)
		{
			this._visitID = instance._visitID;
			this._customerID = instance._customerID;
			this._surveyDate = instance._surveyDate;
			this._comment = instance._comment;

			if (instance._details != null)
				this._details = instance._details.DeepClone();
		}


		/// <summary>
		/// Gets or sets the unique identifier of the visit during which this asset survey was prepared.
		/// </summary>
		public int VisitID
		{
			get { return _visitID; }
			set
			{
				if (_visitID != value)
				{
					_visitID = value;
					OnPropertyChanged(VisitIDProperty);
				}
			}
		}

		/// <summary>
		/// Gets or sets the unique identifier of the customer whose inventory this asset survey represents.
		/// </summary>
		public int CustomerID
		{
			get { return _customerID; }
			set
			{
				if (_customerID != value)
				{
					_customerID = value;
					OnPropertyChanged(CustomerIDProperty);
				}
			}
		}

		/// <summary>
		/// Gets or sets the date when this asset survey was last modified.
		/// </summary>
		public DateTime SurveyDate
		{
			get { return _surveyDate; }
			set
			{
				if (_surveyDate != value)
				{
					_surveyDate = value;
					OnPropertyChanged(SurveyDateProperty);
				}
			}
		}

		/// <summary>
		/// Gets or sets comment related to this asset survey.
		/// </summary>
		public string Comment
		{
			get { return _comment; }
			set
			{
				if (_comment != value)
				{
					_comment = value;
					// Null and empty comments are valid; only length over CommentMaxLength (255)
					// is an error.
					if (!String.IsNullOrEmpty(_comment) && _comment.Length > CommentMaxLength)
					{
						// An over-long comment is still stored; only a property error is raised,
						// so callers must check errors before saving.
						SetPropertyError(
							CommentProperty,
							String.Format(Business.Properties.Resources.BusinessObject_InvalidPropertyLength, GetFriendlyName(CommentProperty), CommentMaxLength)
						);
					}
					else
					{
						// Clears any earlier length error once the value fits again.
						SetPropertyError(CommentProperty, String.Empty);
					}
					OnPropertyChanged(CommentProperty);
				}
			}
		}

		/// <summary>
		/// Gets the collection of AssetSurveyDetail associated with this asset survey.
		/// </summary>
		public AssetSurveyDetailCollection Details
		{
			get { return _details ?? (_details = GetOrCreateDetails()); }
		}

		/// <summary>
		/// Gets or creates a list of details for this survey.
		/// </summary>
		private AssetSurveyDetailCollection GetOrCreateDetails()
		{
			// A new, unsaved survey still queries by its current ID; no rows gives an empty
			// collection bound to this survey.
			List<AssetSurveyDetail> details = AssetSurveyDetail.GetBySurveyID(this.ID);
			if (details.Count > 0)
			{
				var list = new BindingList<AssetSurveyDetail>(details);
				return new AssetSurveyDetailCollection(this, list);
			}

			return new AssetSurveyDetailCollection(this);
		}

		/// <summary>
		/// Creates a new instance of the AssetSurvey class.
		/// </summary>
		/// <param name="customerID">
		/// The value for the CustomerID property of the new instance.
		/// </param>
		/// <param name="visitID">
		/// The value for the VisitID property of the new instance.
		/// </param>
		/// <returns>
		/// An instance of the AssetSurvey class.
		/// </returns>
		public static AssetSurvey CreateNew(int customerID, int visitID)
		{
			AssetSurvey instance = new AssetSurvey();
			instance.OriginalState = ObjectState.New;
			instance.Dirty = true;
			instance._customerID = customerID;
			instance._visitID = visitID;
			instance._surveyDate = DateTime.Now;
			return instance;
		}

		/// <summary>
		/// Returns an instance of the AssetSurvey class with the given id.
		/// </summary>
		/// <param name="id">
		/// The unique identifier of the asset survey.
		/// </param>
		/// <returns>
		/// An instance of the AssetSurvey class with the given id; or null, if no such asset survey was found.
		/// </returns>
		public static AssetSurvey GetByID(int id)
		{
			return GetByID(id, () => new AssetSurvey(), GetSelectQuery);
		}

		/// <summary>
		/// Returns a list of asset surveys for the given customer.
		/// </summary>
		/// <param name="customerID">
		/// The unique identifier of the customer.
		/// </param>
		/// <returns>
		/// A list of surveys made for the given customer.
		/// </returns>
		public static List<AssetSurvey> GetByCustomerID(int customerID)
		{
			return GetList(PropertyEquals(CustomerIDProperty, customerID));
		}

		public static AssetSurvey GetCurrentByVisit(int visitID)
		{
			// Returns the first survey for the visit, or null; with several per visit, which one
			// comes first depends on the query order.
			return GetList(PropertyEquals(VisitIDProperty, visitID)).FirstOrDefault();
		}

		/// <summary>
		/// Returns a list of all asset surveys.
		/// </summary>
		/// <returns>
		/// A list of all asset surveys.
		/// </returns>
		/// <remarks>
		/// Should typically be avoided in clients, as this can impose a serious impact on performance. Try to aim for a more specific
		/// filter when calling methods to retrieve lists.
		/// </remarks>
		/// <seealso cref="GetList(IFilterSpecification)">GetList(IFilterSpecification)</seealso>
		public static List<AssetSurvey> GetAll()
		{
			return GetList(null);
		}

		/// <summary>
		/// Gets a list of asset surveys matching the specified filter.
		/// </summary>
		public static List<AssetSurvey> GetList(IFilterSpecification<AssetSurvey> filterSpecification)
		{
			return GetList(filterSpecification, () => new AssetSurvey(), GetSelectQuery);
		}

		/// <summary>
		/// Saves the given instance of the AssetSurvey class; does not save contained AssetSurvey detail in any way.
		/// </summary>
		/// <param name="instance">
		/// An instance of the AssetSurvey class that will be saved.
		/// </param>
		/// <returns>
		/// A saved instance of the AssetSurvey class.
		/// </returns>
		public static AssetSurvey Save(AssetSurvey instance)
		{
			// An unchanged instance is returned as is, with no database round trip.
			if (instance.State == ObjectState.Original)
				return instance;

			// New rows take their ID from DbCounter; the saved row is then reloaded so the result
			// reflects the stored state.
			int? id = DataContext.Database.SaveBusinessObject(instance, DbCounter.Current.GetNextValue);
			if (!id.HasValue)
				return null;

			return GetByID(id.Value);
		}

		public static AssetSurvey SaveComplete(AssetSurvey instance)
		{
			try
			{
				DataContext.Database.BeginTransaction();

				if (instance.State != ObjectState.Deleted)
				{
					// Details are read before Save because Save returns a reloaded instance
					// without the pending detail edits.
					AssetSurveyDetailCollection details = instance.Details;
					instance = Save(instance);

					// Details are written only when changed, avoiding a rewrite of every row on
					// each save.
					if (details.HasChanges())
					{
						// Re-links details to the saved survey, whose ID may be new after insert.
						details.SetParent(instance);
						details.Save();
					}

					instance._details = details;
				}
				else
				{
					// Clearing and saving the collection removes the detail rows before the survey
					// row is deleted.
					instance.Details.Clear();
					instance.Details.Save();

					instance = Save(instance);
				}

				DataContext.Database.CommitTransaction();
			}
			catch (Exception)
			{
				DataContext.Database.RollbackTransaction();
				throw;
			}
			finally
			{
				// Runs on success and failure so cached commands never carry over.
				DataContext.Database.ClearCachedCommands();
			}

			return instance;
		}

		protected override void Initialize(IDataRecord record)
		{
			_id = record.GetInt32(0);
			_visitID = record.GetInt32(1);
			_customerID = record.GetInt32(2);
			_surveyDate = record.GetDateTime(3);
			// A NULL comment is read as an empty string, so Comment is never null after loading.
			_comment = (record.IsDBNull(4) ? String.Empty : record.GetString(4));
		}

		private static string GetSelectQuery()
		{
			return @"SELECT [ID], [VisitID], [CustomerID], [SurveyDate], [Comment] FROM [_AssetSurvey]";
		}

		protected static string GetUpdateQuery()
		{
			// Updates touch only the comment; visit, customer and date stay as first inserted.
			return @"UPDATE [_AssetSurvey] SET [_DIRTY] = 1, [Comment] = @Comment WHERE [ID] = @ID";
		}

		protected static string GetInsertQuery()
		{
			// The dirty flag is set on insert and update, marking the row as changed.
			return @"INSERT INTO [_AssetSurvey] ([_DIRTY], [ID], [VisitID], [CustomerID], [SurveyDate], [Comment]) VALUES (1, @ID, @VisitID, @CustomerID, @SurveyDate, @Comment)";
		}

		protected static string GetDeleteQuery()
		{
			return @"DELETE FROM [_AssetSurvey] WHERE [ID] = @ID";
		}

		string IDatabaseObject.GetDeleteQuery()
		{
			return GetDeleteQuery();
		}

		string IDatabaseObject.GetInsertQuery()
		{
			return GetInsertQuery();
		}

		string IDatabaseObject.GetSelectQuery()
		{
			return GetSelectQuery();
		}

		string IDatabaseObject.GetUpdateQuery()
		{
			return GetUpdateQuery();
		}

		string[] IDatabaseObject.GetUpdateableProperties()
		{
			return new string[]
			{
				// Primary key needs to be included also
				"ID",

				VisitIDProperty,
				CustomerIDProperty,
				SurveyDateProperty,
				CommentProperty
			};
		}

		object IDatabaseObject.GetParameterValue(string propertyName)
		{
			switch (propertyName)
			{
				case "ID":
					return ID;

				case VisitIDProperty:
					return VisitID;

				case CustomerIDProperty:
					return CustomerID;

				case SurveyDateProperty:
					return SurveyDate;

				case CommentProperty:
					return Comment;

				default:
					// Properties not listed here fall back to the base lookup.
					return GetPropertyValue(propertyName);
			}
		}

		protected override AssetSurvey CreateClone()
		{
			return new AssetSurvey(this);
		}
	}
}
