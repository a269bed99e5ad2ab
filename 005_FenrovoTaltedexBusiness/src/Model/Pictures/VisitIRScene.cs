/*
 * Stores one scene cell of a visit picture, addressed by visit, picture number, line and column,
 * together with a Delete flag, in the _VisitIRScenes table. Instances come from CreateNew or are
 * loaded through GetList, which fills them in Initialize from the select query's columns. Saving
 * is handed to SaveBusinessObject with the four address property names, while the IDatabaseObject
 * members expose this class's queries, parameter values and updateable properties. After creation
 * only the Delete flag and the dirty marker can change.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq.Expressions;
using Fenrovo.Taltedex.Business.Data;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Properties;

using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.BusinessObjects;

namespace Fenrovo.Taltedex.Business.Model.Pictures
{
	public class VisitIRScene : TaltedexBusinessObject<VisitIRScene>, IDatabaseObject
	{
		#region Private Fields
		
		/// <summary>
		/// These four fields address a scene; the update query matches rows on all four.
		/// </summary>
		int _visitId;
		byte _pictureNo;
		byte _lineNo;
		byte _columnNo;
		bool _delete;
		#endregion

		#region Construstors

		protected VisitIRScene() { }
		#endregion

		#region Properties

        /// <summary>
        /// Gets unique identifier of specified object.
        /// </summary>
        /// <value>The id.</value>
        public override int ID
        {
            get { return base.ID; }
        }

		public int VisitID
		{ get { return _visitId; } }

		public byte PictureNo
		{ get { return _pictureNo; } }

		public byte LineNo
		{ get { return _lineNo; } }

		public byte ColumnNo
		{ get { return _columnNo; } }

		public bool Delete
		{ get { return _delete; }
		set
		{
			if(_delete != value)
			{
				_delete = value;
				// The notice is raised only when the flag actually flips; the setter itself does
				// not touch _dirty.
				OnPropertyChanged( "Delete" );
			}
		}
		}
		#endregion

		#region Methods

		internal static VisitIRScene CreateNew( int visitID, byte pictureNo, byte lineNo, byte columnNo )
		{
			// A new scene starts in state New, dirty and not marked for deletion.
			var instance = new VisitIRScene
			{
				State = ObjectState.New,
				_dirty = true,
				_visitId = visitID,
				_pictureNo = pictureNo,
				_lineNo = lineNo,
				_columnNo = columnNo,
				_delete = false,

			};

			
			return instance;
		}


		public static VisitIRScene Save( VisitIRScene instance, bool reloadFromDB = false )
		{
			// Unchanged scenes come back as the same instance; otherwise the row is written and
			// null is returned, so callers keep their own instance.
			if( instance.State == ObjectState.Unchanged )
				return instance;
			
			Data.DataContext.Database.SaveBusinessObject<VisitIRScene, Int32>( instance, null, "VisitID", "PictureNo", "LineNo", "ColumnNo" );
			
			return null;
		}


		public static List<VisitIRScene> GetVisitPictureNoScenes( int visitID, byte pictureNo )
		{
			// Both conditions are joined with And, so only scenes of that visit and picture number
			// are returned.
			return GetList( PropertyEquals( "VisitID", visitID ).And( PropertyEquals( "PictureNo", pictureNo ) ) );
		}


		#endregion

		#region Overrides

		public static List<VisitIRScene> GetList( IFilterSpecification<VisitIRScene> filterSpecification)
		{
			return GetList( filterSpecification,
							delegate() { return new VisitIRScene(); },
							delegate() { return GetSelectQuery(); } );
		}


		/// <summary>
		/// Initializes the specified record.
		/// </summary>
		/// <param name="record">The record.</param>
		protected override void Initialize(IDataRecord record)
		{
			// Column indexes follow GetSelectQuery: LUID, _DIRTY, VisitID, PictureNo, LineNo,
			// ColumnNo, Delete.
			_luid = record.GetInt32( 0 );
			_dirty = record.GetBoolean( 1 );
			_visitId = record.GetInt32( 2 );
			_pictureNo = record.GetByte( 3 );
			_lineNo = record.GetByte( 4 );
			_columnNo = record.GetByte( 5 );
			_delete = record.GetBoolean( 6 );
		}

		static string GetSelectQuery()
		{
			return @"SELECT [LUID], [_DIRTY], [VisitID], [PictureNo], [LineNo], [ColumnNo], [Delete] FROM [_VisitIRScenes]";
		}

		static string GetInsertQuery()
		{
			// LUID is not supplied; only the dirty marker, the four address values and Delete are
			// written.
			return @"INSERT INTO [_VisitIRScenes] ([_DIRTY], [VisitID], [PictureNo], [LineNo], [ColumnNo], [Delete])  VALUES (@Dirty, @VisitID, @PictureNo, @LineNo, @ColumnNo, @Delete)  " ;
		}

		static string GetUpdateQuery()
		{
			// Only _DIRTY and Delete are written, so saving an existing scene can't move it to
			// another address.
			return @"UPDATE [_VisitIRScenes] SET [_DIRTY] = @Dirty, [Delete] = @Delete WHERE [VisitID] = @VisitID AND [PictureNo] = @PictureNo AND [LineNo] = @LineNo AND [ColumnNo] = @ColumnNo ";
		}

		static string GetDeleteQuery()
		{
			// No delete statement is supplied.
			return null;
		}

		#region IDatabaseObject Members

		string IDatabaseObject.GetSelectQuery()
		{
			return GetSelectQuery();
		}

		string IDatabaseObject.GetInsertQuery()
		{
			return GetInsertQuery();
		}

		string IDatabaseObject.GetUpdateQuery()
		{
			return GetUpdateQuery();
		}

		string IDatabaseObject.GetDeleteQuery()
		{
			return GetDeleteQuery();
		}

		/// <summary>
		/// Gets the parameter value.
		/// </summary>
		/// <param name="propertyName">Name of the property.</param>
		/// <returns></returns>
		public object GetParameterValue( string propertyName )
		{
			switch( propertyName )
			{
                case LUIDProperty: return _luid;
				case DirtyProperty: return _dirty;
				case "VisitID": return _visitId;
				case "PictureNo": return _pictureNo;
				case "LineNo": return _lineNo;
				case "ColumnNo": return _columnNo;
				case "Delete": return _delete;
				// Names not listed here fall through to the base class's GetPropertyValue.
				default: return base.GetPropertyValue(propertyName);
			}
		}

		/// <summary>
		/// Gets the updateable properties.
		/// </summary>
		/// <returns></returns>
		public string[] GetUpdateableProperties()
		{
			// LUID is left out here, unlike in GetParameterValue.
			return new string[]
			{
				DirtyProperty,
				"VisitID", "PictureNo", "LineNo", "ColumnNo", "Delete",
			};
		}

		#endregion

        #endregion

    }

}
