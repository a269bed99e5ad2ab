/*
 * Named business object loaded from the _QuestionnaireCategories table. GetByID checks the shared
 * cache first and queries by ID only on a miss, then initializes an instance from the first row
 * and adds it to the cache. CreateFromRecord builds an instance from a record the caller supplies
 * and never touches the cache.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Text;
using Newtonsoft.Json;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.Taltedex.Business.Data;

namespace Fenrovo.Taltedex.Business.Model.Questionnaires
{
    public class QuestionnaireCategories : NamedBusinessObject<QuestionnaireCategories>
    {
        public const int NameMaxLength = 50;

        protected QuestionnaireCategories() : base()
        {
        }

        public static QuestionnaireCategories GetByID(int id)
        {
            var result = QuestionnaireCategories.GetFromCache(id);
            // If the query finds no row, the method returns null and caches nothing, so a later
            // call with the same ID queries the database again.
            if (result == null)
            {
                string query = string.Format("{0} WHERE ID = @ID",  GetSelectQuery());
                using (var reader = DataContext.Database.ExecuteReader(query, DataContext.Database.CreateParameter("ID", DbType.Int32, id)))
                {
                    if (reader.Read())
                    {
                        result = new QuestionnaireCategories();
                        result.Initialize(reader);
                        QuestionnaireCategories.AddToCache(result);
                    }
                }
            }
            return result;
        }

        public static QuestionnaireCategories CreateFromRecord(System.Data.IDataRecord record)
        {
            var item = new QuestionnaireCategories();
            item.Initialize(record);
            return item;
        }

        /// <summary>
        /// Ordinals 0 to 2 follow GetSelectQuery's column order: dirty flag, ID, name.
        /// </summary>
        protected override void Initialize(System.Data.IDataRecord record)
        {
            _dirty = record.GetBoolean(0);
            _id = record.GetInt32(1);
            _name = record.GetString(2);
        }

        protected static string GetSelectQuery()
        {
            return @"SELECT [_Dirty], [ID], [Name] FROM _QuestionnaireCategories";
        }
    }
}
