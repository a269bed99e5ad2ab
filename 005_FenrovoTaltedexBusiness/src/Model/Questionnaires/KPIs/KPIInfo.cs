/*
 * Read-only KPI definitions from the _KPIs table: code, type, target, bonus, questionnaire class
 * and numerator and denominator names. Static methods run the SQL and Initialize maps each row by
 * column position. Every query here therefore returns the same nine columns in the same order.
 * GetByCustomerAndDate replaces target and bonus with the values of an objective in force on a
 * date, preferring the customer's objective detail, then the objective, then the KPI's own value.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Text;
using Newtonsoft.Json;
using Fenrovo.CompactFramework;
using Fenrovo.CompactFramework.Serialization;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.Taltedex.Business.Data;

namespace Fenrovo.Taltedex.Business.Model.Questionnaires.KPIs
{
    public class KPIInfo : NamedBusinessObject<KPIInfo>
    {
        private string _code;
        public const string CodeProperty = "Code";

        private KPIType _type;
        public const string TypeProperty = "Type";

        private decimal? _target;
        public const string TargetProperty = "Target";

        private int? _bonus;
        public const string BonusProperty = "Bonus";

        private int? _questionnaireClassID;
        public const string QuestionnaireClassIDProperty = "QuestionnaireClassID";

        private string _numerator;
        public const string NumeratorProperty = "Numerator";

        private string _denominator;
        public const string DenominatorProperty = "Denominator";

        public const int CodeMaxLength = 50;
        public const int NumeratorMaxLength = 50;
        public const int DenominatorMaxLength = 50;

        #region CONSTANTES

        // IDs para tabala _QuestionnaireClasses
        internal const int OOS_QuestionnaireClassID = 14;
        internal const int Price_QuestionnaireClassID = 13;
        internal const int Listed_QuestionnaireClassID = 15;

        internal const int OSA_KpiID = 4;
        internal const int MinPrice_AttributeID = 12;
        internal const int MaxPrice_AttributeID = 11;

        #endregion CONSTANTES

        /// <summary>
        /// Instances are built by the static loaders, which hand this constructor to the base class
        /// as a factory.
        /// </summary>
        protected KPIInfo()
        {
        }

        #region PROPIEDADES

        public string Code
        {
            get
            {
                return this._code;
            }
        }

        public KPIType Type
        {
            get
            {
                return this._type;
            }
        }

        public decimal? Target
        {
            get
            {
                return this._target;
            }
        }

        public int? Bonus
        {
            get
            {
                return this._bonus;
            }
        }

        public int? QuestionnaireClassID
        {
            get
            {
                return this._questionnaireClassID;
            }
        }

        public string Numerator
        {
            get
            {
                return _numerator;
            }
        }

        public string Denominator
        {
            get
            {
                return _denominator;
            }
        }

        #endregion PROPIEDADES

        #region METODOS

        public static KPIInfo GetByID(int id)
        {
            return GetByID(id, () => new KPIInfo(), GetSelectQuery, true);
        }

        /// <summary>
        /// A null filter loads every KPI row.
        /// </summary>
        public static BindingList<KPIInfo> GetAll()
        {
            IFilterSpecification<KPIInfo> filter = null;
            return GetByFilter(filter, () => new KPIInfo(), GetSelectQuery);
        }

        /// <summary>
        /// The left joins can return one row per objective covering the date. The ORDER BY puts the
        /// latest StartDate first, and only the first row per ID is kept, so the newest objective's
        /// values win. Example: two objectives covering the date, started on different days, give
        /// two rows, and the later-starting one is kept.
        /// </summary>
        public static List<KPIInfo> GetByCustomerAndDate(long customerID, DateTime resultDate)
        {
            List<KPIInfo> list = new List<KPIInfo>();
            var parms = new[] {
                DataContext.Database.CreateParameter("@customerID", DbType.Int32, customerID),
                DataContext.Database.CreateParameter("@resultDate", DbType.Date, resultDate.Date)
            };

            using (var reader = DataContext.Database.ExecuteReader(GetSelectQueryByCustomerIDAndDate(), parms)) {
                while (reader.Read()) {
                    KPIInfo info = new KPIInfo();
                    info.Initialize(reader);
                    // Duplicate check by ID over the rows kept so far. Rows without an objective
                    // sort last but still add the KPI when it has no other row.
                    if (list.FirstOrDefault(p => p.ID == info.ID) == null)
                        list.Add(info);
                }
            }
            return list;
        }

        public static bool HasKPIs()
        {
            string sql = "SELECT COUNT([ID]) FROM [_KPIs]";

            int count = DataContext.Database.ExecuteScalar<int>(sql);
            // True as soon as the table has any KPI row.
            return (0 < count);
        }

        /// <summary>
        /// True when at least one KPI has an objective in force on the given day.
        /// </summary>
        public static bool HasKpiObjectives(int customerID, DateTime date)
        {
            string sql = @"SELECT O.[ID] FROM _Objectives O INNER JOIN _KPIs K ON K.ID = O.KPIID WHERE 
    O.StartDate <= @resultDate AND 
    O.EndDate >= @resultDate";
            var parms = new[] {
                DataContext.Database.CreateParameter("@resultDate", DbType.Date, date.Date)
            };

            using (var reader = DataContext.Database.ExecuteReader(sql, parms)) {
                // Only the first row matters. Read returns false when no objective covers the
                // date.
                return reader.Read();
            }
        }

        #endregion METODOS

        #region PRIVADOS

        private static string GetSelectQuery()
        {
            return "SELECT [ID], [Code], [Name], [Type], [Target], [Bonus], [QuestionnaireClassID], [Numerator], [Denominator] FROM [_KPIs]";
        }

        private static string GetSelectQueryByCustomerIDAndDate()
        {
            // COALESCE takes the first non-NULL value in the order customer detail, objective,
            // KPI. Example: no detail, objective target 80 and KPI target 70 give 80.
            return @"SELECT K.[ID], K.[Code], K.[Name], K.[Type], COALESCE(OD.Target, O.Target, K.Target) AS Target, COALESCE(OD.Bonus, O.Bonus, K.Bonus) AS Bonus, K.[QuestionnaireClassID], K.[Numerator], K.[Denominator] FROM _KPIs K LEFT JOIN _Objectives O ON 
    K.ID= O.KPIID AND
    O.StartDate <= @resultDate AND 
    O.EndDate >= @resultDate LEFT JOIN _ObjectiveDetails OD ON 
    O.ID = OD.ObjectiveID AND 
    OD.CustomerID = @customerID ORDER BY O.StartDate DESC, K.ID DESC";
        }

        /// <summary>
        /// Columns are read by position in the order of both select queries. Type is stored as a
        /// byte and cast to KPIType. ID, Code, Name and Type are read without NULL checks, so those
        /// columns must hold values.
        /// </summary>
        protected override void Initialize(IDataRecord record)
        {
            _id = record.GetInt32(0);
            _code = record.GetString(1);
            _name = record.GetString(2);
            _type = (KPIType)record.GetByte(3);
            _target = record.IsDBNull(4) ? null : (decimal?)record.GetDecimal(4);
            _bonus = record.IsDBNull(5) ? null : (int?)record.GetInt32(5);
            _questionnaireClassID = record.IsDBNull(6) ? null : (int?)record.GetInt32(6);
            _numerator = record.IsDBNull(7) ? null : record.GetString(7);
            _denominator = record.IsDBNull(8) ? null : record.GetString(8);
        }

        #endregion PRIVADOS
    }
}
