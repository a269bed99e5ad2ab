/*
 * Represents rows of the _TargetAchievedInfo table, each pairing a target ID with a customer ID
 * and a product ID. GetByID, GetByFilter and GetAll load through the base helpers with a
 * parameterless factory and GetSelectQuery. GetByTargetID builds its own query instead. Every path
 * ends in Initialize, which fills the three fields from the row by position.
 */
using System;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.Taltedex.Business.Properties;
using System.ComponentModel;
using System.Collections.Generic;
using System.Data;
using Fenrovo.CompactFramework.Collections;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.Taltedex.Business.Data;
using System.Data.Common;

namespace Fenrovo.Taltedex.Business.Model.Targets
{
    public class TargetAchievedInfo: TaltedexBusinessObject<TargetAchievedInfo>
    {
        private int _targetID;
        private int _customerID;
        private int _productID;

        public const string TargetIDProperty = "TargetID";
        public const string CustomerIDProperty = "CustomerID";
        public const string ProductIDProperty = "ProductID";

        /// <summary>
        /// The constructor is protected; the static loaders inside the class create instances
        /// through lambdas and CreateFromRecord.
        /// </summary>
        protected TargetAchievedInfo()
        {
        }

        public int TargetID
        {
            get
            {
                return this._targetID;
            }
            set
            {
                // All three setters follow the same pattern: an equal value does nothing, the
                // changing hook can veto or replace the value, and a stored change marks the
                // object Dirty.
                if (this._targetID != value && this.OnPropertyChanging<int>(TargetAchievedInfo.TargetIDProperty, ref value))
                {
                    this._targetID = value;
                    this.OnPropertyChanged(TargetAchievedInfo.TargetIDProperty);
                }
            }
        }
        public int CustomerID
        {
            get
            {
                return this._customerID;
            }
            set
            {
                if (this._customerID != value && this.OnPropertyChanging<int>(TargetAchievedInfo.CustomerIDProperty, ref value))
                {
                    this._customerID = value;
                    this.OnPropertyChanged(TargetAchievedInfo.CustomerIDProperty);
                }
            }
        }
        public int ProductID
        {
            get
            {
                return this._productID;
            }
            set
            {
                if (this._productID != value && this.OnPropertyChanging<int>(TargetAchievedInfo.ProductIDProperty, ref value))
                {
                    this._productID = value;
                    this.OnPropertyChanged(TargetAchievedInfo.ProductIDProperty);
                }
            }
        }

        /// <summary>
        /// Used by GetByTargetID, which reads its rows without going through the base helpers.
        /// </summary>
        protected static TargetAchievedInfo CreateFromRecord(IDataRecord record)
        {
            TargetAchievedInfo targetAchievedInfo = new TargetAchievedInfo();
            targetAchievedInfo.Initialize(record);
            return targetAchievedInfo;
        }

        public static TargetAchievedInfo GetByID(int id)
        {
            // searchCache is false, so every call queries the database and nothing is added to the
            // cache.
            return TaltedexBusinessObject<TargetAchievedInfo>.GetByID(id, () => new TargetAchievedInfo(), () => TargetAchievedInfo.GetSelectQuery(), false);
        }

        public static BindingList<TargetAchievedInfo> GetByFilter(IFilterSpecification<TargetAchievedInfo> filterSpecification)
        {
            return TaltedexBusinessObject<TargetAchievedInfo>.GetByFilter(filterSpecification, () => new TargetAchievedInfo(), () => TargetAchievedInfo.GetSelectQuery());
        }

        public static IList<TargetAchievedInfo> GetByTargetID(int targetID)
        {
            IList<TargetAchievedInfo> infos = new List<TargetAchievedInfo>();

            // Appends its own WHERE and ORDER BY to the base select and passes the target ID as
            // the @TargetID parameter. The results come back ordered by customer, then by product.
            string selectQuery = TargetAchievedInfo.GetSelectQuery() + " WHERE TargetID = @TargetID ORDER BY CustomerID, ProductID ";
            using (IDataReader reader = DataContext.Database.ExecuteReader(selectQuery, DataContext.Database.CreateParameter("TargetID", DbType.Int32, targetID)))
            {
                while (reader.Read())
                {
                    infos.Add(TargetAchievedInfo.CreateFromRecord(reader));
                }
            }

            return infos;
        }

        public static BindingList<TargetAchievedInfo> GetAll()
        {
            // Behaves like GetByFilter with a null filter and no sort.
            return TaltedexBusinessObject<TargetAchievedInfo>.GetByFilter(null, () => new TargetAchievedInfo(), () => TargetAchievedInfo.GetSelectQuery());
        }

        /// <summary>
        /// Initialize depends on this column order: ordinal 0 is TargetID, 1 is CustomerID and 2 is
        /// ProductID. Reordering the columns would load values into the wrong fields.
        /// </summary>
        private static string GetSelectQuery()
        {
            return @"SELECT [TargetID], [CustomerID], [ProductID] FROM [_TargetAchievedInfo]";
        }

        protected override void Initialize(IDataRecord record)
        {   
            // Assigns the fields directly instead of using the setters, so loading raises no
            // change notifications and does not mark the object Dirty.
            this._targetID = record.GetInt32(0);
            this._customerID = record.GetInt32(1);
            this._productID = record.GetInt32(2);
        }
    }
}
