/*
 * Represents a city that belongs to a county and stores it in the _Cities table, checking its name
 * and county reference as they are set. GetByID and GetByFilter create instances with the
 * protected constructor and fill them through Initialize from the select query's columns. Save
 * writes one row, choosing insert or update from the object's state, and returns a copy freshly
 * loaded from the table. SaveComplete saves a new city and its county's raised Children count in
 * one transaction. The county is loaded lazily and the cached one is dropped whenever CountyID
 * changes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Text;
using Fenrovo.CompactFramework;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Data;
using Fenrovo.Taltedex.Business.Model.Activities;
using Fenrovo.Taltedex.Business.Properties;

namespace Fenrovo.Taltedex.Business.Model.Organization
{

	public class City : NamedBusinessObject<City>
	{
		#region Private Fields
		/// <summary>
		/// Starts at -1, below the setter's threshold of zero, but no error is recorded until
		/// CountyID is actually assigned.
		/// </summary>
		private int _countyID = -1;
		private County _county;
		#endregion

		#region Public Fields
		public const string CountyIDProperty = "CountyID";
		/// <summary>
		/// Names longer than this get a length error from the Name setter but are still stored.
		/// </summary>
		public const int NameMaxLength = 51;
		#endregion

		#region Construstors

		/// <summary>
		/// Prevents a default instance of the <see cref="City"/> class from being created.
		/// </summary>
		protected City() { }


		/// <summary>
		/// Initializes a new instance of the <see cref="City"/> class.
		/// </summary>
		/// <param name="instance">The instance.</param>
		protected City( City instance )
			: base( instance )
		{
			this._countyID = instance._countyID;
			// The cached county is deep-cloned rather than shared, so edits to the copy's county
			// do not reach the original.
			if( instance._county != null )
				_county = instance._county.DeepClone();
		}
		#endregion

		#region Properties

		public override string Name
		{
			get { return _name; }
			set
			{
				// OnPropertyChanging gets the value by reference and gates the change; when it
				// returns false nothing is stored or raised.
				if( _name != value && OnPropertyChanging<string>( NameProperty, ref value ) )
				{
					_name = value;
					// The error is recomputed on every change: null or empty sets the mandatory
					// message, more than 51 characters sets the length message, and anything else
					// clears it.
					if( string.IsNullOrEmpty( _name ) )
						SetPropertyError( NameProperty,
							string.Format( Resources.BusinessObject_MandatoryProperty,
							GetFriendlyName( NameProperty ) ) );
					else if( _name.Length > NameMaxLength )
						SetPropertyError( NameProperty,
							string.Format( Resources.BusinessObject_InvalidPropertyLength,
							GetFriendlyName( NameProperty ),
							NameMaxLength ) );
					else
						SetPropertyError( NameProperty, string.Empty );

					OnPropertyChanged( NameProperty );
				}
			}
		}

		public int CountyID
		{
			get { return _countyID; }
			set
			{
				if( _countyID != value )
				{
					_countyID = value;

					SetPropertyError( CountyIDProperty,
						( _countyID <= 0 ) ?
						string.Format( Resources.BusinessObject_MandatoryProperty,
						GetFriendlyName( CountyIDProperty ) ) :
						string.Empty );

					OnPropertyChanged( CountyIDProperty );
					// Dropping the cache makes the next County read fetch the county for the new
					// ID.
					_county = null;
				}
			}
		}

		public County County
		{
			get { return ( _county ?? ( _county = County.GetByID( CountyID ) ) ); }
			set
			{
				// CountyID must be set first, because its setter clears _county. Assigning null
				// leaves CountyID as it is and only clears the cache, so the next read reloads the
				// same county by ID.
				if( value != null )
					CountyID = value.ID;
				_county = value;
			}
		}
		#endregion

		#region Methods

		protected override City CreateClone()
		{
			return new City( this );
		}
		#endregion

		#region Public Static Methods

		public static City CreateNew()
		{
			return new City
			{
				OriginalState = ObjectState.New,
				Dirty = true,
			};
		}

		public static City GetByID( int id )
		{
			return GetByID( id, delegate() { return new City(); }, delegate() { return GetSelectQuery(); }, false );
		}

		public static BindingList<City> GetByFilter( IFilterSpecification<City> filterSpecification )
		{
			return GetByFilter( filterSpecification, delegate() { return new City(); }, delegate() { return GetSelectQuery(); } );
		}

		public static City GetDefault()
		{
			// SingleOrDefault gives null when no city matches and throws when more than one does.
			return GetByFilter( DefaultObjectFilter ).SingleOrDefault();
		}

		public static BindingList<City> GetAll()
		{
			return GetByFilter( null );
		}

		public static City Save( City instance )
		{
			if( instance == null ) throw new ArgumentNullException( "instance" );

			if( instance.State == ObjectState.Unchanged ) return instance;
			if( instance.IsEdit ) instance.EndEdit();

			int id = instance.ID;

			string query = null;

			if( instance.State == ObjectState.New )
			{
				// A new city takes its ID from the counter, so any ID the instance held before is
				// ignored.
				id = DbCounter.Current.GetNextValue();
				query = GetInsertQuery();
			}
			else if( instance.State == ObjectState.Modified )
				query = GetUpdateQuery();

			IList<DbParameter> parameters = new List<DbParameter>
			{
				DataContext.Database.CreateParameter( DirtyProperty, DbType.Boolean, instance.Dirty ),
				DataContext.Database.CreateParameter( "ID", DbType.Int32, id ),
				DataContext.Database.CreateParameter( NameProperty, DbType.String, instance.Name ),				
				DataContext.Database.CreateParameter( CountyIDProperty, DbType.Int32, instance.CountyID ),
				DataContext.Database.CreateParameter( StatusMaskProperty, DbType.Byte, instance.StatusMask ),
			};

			DataContext.Database.ExecuteNonQuery( query, parameters.ToArray() );

			// The reload returns an object read back from the table, so callers must use the
			// return value.
			instance = GetByID( id );

			return instance;
		}

		public static City SaveComplete( City instance )
		{
			Guard.ArgumentNull( instance, "instance" );

			bool isNew = instance.State == ObjectState.New;
			City city = instance;

			try
			{
				// Only a new city opens a transaction; saving an existing one changes no county
				// count.
				if( isNew )
				{
					DataContext.Database.BeginTransaction();
					// Reading County loads it by CountyID when it is not cached; its Children
					// count is raised before the city row is written, and both saves must succeed
					// before the commit.
					var parentCounty = instance.County;
					parentCounty.Children++;

					city = Save( instance );
					city.County = County.Save( parentCounty );

					DataContext.Database.CommitTransaction();
				}
				else
				{
					city = Save( instance );
				}
			}
			catch
			{
				// After a rollback the error goes on to the caller, so a failed save is not taken
				// for a stored city.
				if( isNew )
					DataContext.Database.RollbackTransaction();
				throw;
			}

			return city;
		}



		public static bool IsUnique( City instance )
		{
			Guard.ArgumentNull( instance, "instance" );
			// True when no row in the same county has a name equal under PrepareComparison on both
			// sides; a count of 0 gives true, 1 gives false.
			return DataContext.Database.ExecuteScalar<int>( string.Format( "SELECT COUNT(*) FROM [_Cities] WHERE [CountyID] = @CountyID AND {0} = {1}",
			DataContext.Database.PrepareComparison( "[Name]" ), DataContext.Database.PrepareComparison( "@Name" ) ),
				DataContext.Database.CreateParameter( CountyIDProperty, DbType.Int32, instance.CountyID ),
				DataContext.Database.CreateParameter( NameProperty, DbType.String, instance.Name ) ) == 0;
		}
		#endregion

		#region Overrides

		protected override void Initialize( IDataRecord record )
		{
			// Column indexes follow GetSelectQuery's order, so the two must change together.
			_dirty = record.GetBoolean( 0 );
			_id = record.GetInt32( 1 );
			_name = record.GetString( 2 );
			_countyID = record.GetInt32( 3 );
			_statusMask = ( StatusMaskFlags )record.GetByte( 4 );
			
		}
		#endregion

		#region Private Static Methods

		static string GetSelectQuery()
		{
			return @"SELECT [_Dirty], [ID], [Name], [CountyID], [StatusMask] FROM [_Cities]";
		}

		static string GetInsertQuery()
		{
			return @"INSERT INTO [_Cities]([_Dirty], [ID], [Name], [CountyID], [StatusMask]) " +
				   @"VALUES (@Dirty, @ID, @Name, @CountyID, @StatusMask)";
		}

		static string GetUpdateQuery()
		{
			return @"UPDATE [_Cities] SET [_Dirty] = @Dirty, [Name] = @Name, [CountyID] = @CountyID, [StatusMask] = @StatusMask WHERE [ID] = @ID";
		}
		#endregion

	}

}
