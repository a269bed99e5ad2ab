/*
 * Read-only indicator rows are loaded from _CylerexResults, each carrying an ID and a name, a
 * store sign reference and four integer counters. GetAll passes a null filter, a factory and the
 * query to the base GetList, which fills each instance through Initialize. The property-name
 * constants give the counters' names as strings; no setter here raises change notifications.
 */
using System.Collections.Generic;
using System.Data;
using Fenrovo.CompactFramework;

namespace Fenrovo.Taltedex.Business.Model.Reports
{
    /// <summary>
    /// Read-only display-indicator row per store sign, loaded from _CylerexResults; names follow the
    /// column names.
    /// </summary>
    public class CylerexIndicator : NamedBusinessObject<CylerexIndicator>
    {
        private int _insegnaID;
        private string _insegna;
        private int _potenziale;
        private int _concordato;
        private int _allestito;
        private int _executionOK;

        public const string InsegnaProperty = "Insegna";
        public const string PotenzialeProperty = "Potenziale";
        public const string ConcordatoProperty = "Concordato";
        public const string AllestitoProperty = "Allestito";
        public const string ExecutionOKProperty = "ExecutionOK";

        protected CylerexIndicator() { }

        #region Properties

        /// <summary>
        /// ID of the sign; Insegna holds its text, read from the same row.
        /// </summary>
        public int InsegnaID
        {
            get { return _insegnaID; }
        }

        public string Insegna
        {
            get { return _insegna; }
        }

        public int Potenziale
        {
            get { return _potenziale; }
        }

        public int Concordato
        {
            get { return _concordato; }
        }

        public int Allestito
        {
            get { return _allestito; }
        }

        public int ExecutionOK
        {
            get { return _executionOK; }
        }

        #endregion

        public static List<CylerexIndicator> GetAll()
        {
            // A null filter is passed, and GetSelectQuery has no WHERE clause of its own.
            return GetList(null, () => new CylerexIndicator(), GetSelectQuery);
        }

        private static string GetSelectQuery()
        {
            const string query = @"SELECT [ID], [Name], [InsegnaID], [Insegna], [Potenziale], [Concordato], [Allestito], [ExecutionOK] FROM [_CylerexResults]";
            return query;
        }

        /// <summary>
        /// Ordinals 0 to 7 follow the SELECT column order. Values are read without IsDBNull checks,
        /// so every column is taken as non-null.
        /// </summary>
        protected override void Initialize(IDataRecord record)
        {
            _id = record.GetInt32(0);
            _name = record.GetString(1);
            _insegnaID = record.GetInt32(2);
            _insegna = record.GetString(3);
            _potenziale = record.GetInt32(4);
            _concordato = record.GetInt32(5);
            _allestito = record.GetInt32(6);
            _executionOK = record.GetInt32(7);
        }
    }
}
