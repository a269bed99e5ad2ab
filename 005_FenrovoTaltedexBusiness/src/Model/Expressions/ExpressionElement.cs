/*
 * Read-only named element with an ID, a name and optional details, loaded from the customers or
 * products table for a given ExpressionType. The static helpers build the column references and a
 * SELECT that returns the dirty flag, ID, name and details in that order. Initialize reads the
 * record by those positions, and CreateNew wraps each record into an element. Any ExpressionType
 * other than Customers or Products makes every helper return null.
 */
using System;
using System.Data;
using System.Text;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.Taltedex.Business.Common;

namespace Fenrovo.Taltedex.Business.Model.Expressions
{
	#region Business Object

    public class ExpressionElement : NamedBusinessObject<ExpressionElement>
    {
        #region Fields

		private String _details;
		
        #endregion

        #region Constructors

        protected ExpressionElement() { }

        #endregion

        #region Public Properties

		public String Details
		{
			get { return _details; }
		}

        #endregion
		
		#region Value Query

        /// <summary>
        /// Composes the query from the three column helpers, so changing a column there changes the
        /// query too. The columns must keep the order dirty, ID, name, details, because Initialize
        /// reads them by position.
        /// </summary>
        internal static String GetSelectQuery(ExpressionType expressionType)
        {
			switch (expressionType)
			{
				case ExpressionType.Customers:
					return String.Format("SELECT [_Customers].[_Dirty], {0}, {1} AS [Name], {2} AS [Details] FROM [_Customers]", GetIdentityColumn(expressionType), GetNameColumn(expressionType), GetDetailsColumn(expressionType));
				case ExpressionType.Products:
					return String.Format("SELECT [_Products].[_Dirty], {0}, {1} AS [Name], {2} AS [Details] FROM [_Products]", GetIdentityColumn(expressionType), GetNameColumn(expressionType), GetDetailsColumn(expressionType));
			}
			return null;
		}

		/// <summary>
		/// Only Customers has a filter. It is a bitwise test that holds when every bit of 64 is set
		/// in PropertiesMask. Products and any other type return null.
		/// </summary>
		internal static string GetAssignedFilter(ExpressionType expressionType)
		{
			switch (expressionType)
			{
				case ExpressionType.Customers:
					return String.Format("([_Customers].[PropertiesMask] & {0} = {0})", 64);
			}
			return null;
		}

		internal static String GetIdentityColumn(ExpressionType expressionType)
		{
			switch (expressionType)
			{
				case ExpressionType.Customers:
					return "[_Customers].[ID]";
				case ExpressionType.Products:
					return "[_Products].[ID]";
			}
			return null;
		}

		internal static String GetNameColumn(ExpressionType expressionType)
		{
			switch (expressionType)
			{
				case ExpressionType.Customers:
					return "[_Customers].[Name]";
                case ExpressionType.Products:
                    // The setting is read on every call, default false, so each query built uses
                    // the current choice between ShortName and the column named by NameProperty.
                    return "[_Products].[" + (ApplicationContext.Current.GetSetting("UseProductShortName", false) ? "ShortName" : NameProperty) + "]";
			}
			return null;
		}

		internal static string GetDetailsColumn(ExpressionType expressionType)
		{
			switch (expressionType)
			{
				case ExpressionType.Customers:
					return "[_Customers].[AddressInfo]";
				case ExpressionType.Products:
					return "[_Products].[Code]";
			}
			return null;
		}

		/// <summary>
		/// The only way to build an element outside derived types, since the constructor is
		/// protected.
		/// </summary>
		internal static ExpressionElement CreateNew(IDataRecord record)
		{
			ExpressionElement expressionElement = new ExpressionElement();
			expressionElement.Initialize(record);
			return expressionElement;
		}

		protected override void Initialize(IDataRecord record)
		{
			// Positions 0–3 follow GetSelectQuery. Details is the only column that may be DB NULL,
			// and it maps to a null string.
			_dirty = record.GetBoolean(0);
			_id = record.GetInt32(1);
			_name = record.GetString(2);
			_details = !record.IsDBNull(3) ? _details = record.GetString(3) : null;
		}

		#endregion
    }

	#endregion
}
