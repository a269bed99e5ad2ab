using System;
using System.Collections.Generic;
using System.Linq;


using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Data;
using Fenrovo.Taltedex.Business.Model.Organization;
using Fenrovo.Taltedex.Business.Model.Customers;

using Fenrovo.CompactFramework.IO;
using Fenrovo.CompactFramework.Utils.Extensions;


namespace Fenrovo.Taltedex.Business.Model.Pictures
{
	/// <summary>
	/// Provides the context of the current visit for taking and tagging pictures.
	/// </summary>
	public class VisitPictureContextInfo : PictureContextInfo<VisitPictureContextInfo>
	{
		#region Constructors 

		/// <summary>
		/// Prevents a default instance of the <see cref="VisitPictureContextInfo"/> class from being created.
		/// </summary>
		private VisitPictureContextInfo() { }

		/// <summary>
		/// Initializes a new instance of the <see cref="VisitPictureContextInfo"/> class.
		/// </summary>
		/// <param name="employee">The employee.</param>
		/// <param name="customer">The customer.</param>
		/// <param name="date">The date.</param>
		public VisitPictureContextInfo( EmployeeInfo employee, Customer customer, DateTime date )
			: base( employee, customer, date )
		{ }
		#endregion

		#region Overrides

		/// <summary>
		/// Limit comes from the application setting MaxPicturesPerVisit; as a byte it cannot exceed
		/// 255.
		/// </summary>
		public override byte MaxCounter
		{
			get { return ApplicationContext.Current.GetSetting<byte>( "MaxPicturesPerVisit", false ); }
		}

        public override byte CurrentCounter
        {
            get { return ApplicationContext.Current.CurrentVisit.Pictures; }
        }

        /// <summary>
        /// Writes the count to the visit row and marks it dirty before updating the in-memory
        /// visit, so the two stay in step once the statement succeeds.
        /// </summary>
        public override void UpdateCurrentCounter(byte value)
        {   
            DataContext.Database.ExecuteNonQuery("UPDATE [_Visits] SET [_Dirty] = 1, [Pictures] = @Pictures WHERE [_Visits].[ID] = @ID",
                                                        new[]{ DataContext.Database.CreateParameter("Pictures", System.Data.DbType.Byte, value),
                                                               DataContext.Database.CreateParameter("ID", System.Data.DbType.Int32, ApplicationContext.Current.CurrentVisit.ID) });
            ApplicationContext.Current.CurrentVisit.Pictures = value;
        }

		/// <summary>
		/// Provides the name pattern.
		/// </summary>
		/// <returns></returns>
		protected override string ProvideNamePattern()
		{
			// Each value sits in its own braces, e.g. {12}{345}{05032024}{Name}{Customer}; the
			// customer name is cut to 75 characters to keep the file name short.
			return FileHelper.FixFileName( string.Format( "{{{0}}}{{{1}}}{{{2}}}{{{3}}}{{{4}}}",
					this.Employee.ID,
					this.Customer.ID,
					this.Date.ToString( "ddMMyyyy" ),
					Employee.Name,
					Customer.Name.Truncate(75, false) ) );
		}

		protected override List<PictureTag> ProvideAvailablePictureTags()
		{
			return PictureTag.GetVisitPictureTags();
		}

		/// <summary>
		/// Tags for visit pictures are stored in _VisitImageTags, keyed by the current visit's ID
		/// through ScopeKey and ScopeID.
		/// </summary>
		protected override string TagsTableName { get { return "_VisitImageTags"; } }
        protected override string ScopeKey { get { return "VisitID"; } }
        protected override int ScopeID { get { return ApplicationContext.Current.CurrentVisit.ID; } }
		#endregion
	}
}
