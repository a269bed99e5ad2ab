/*
 * Caches custom attribute values for one entity, grouped by attribute type, and writes them back
 * to the database. GetValue loads every value of the requested type for the entity in one query on
 * first use. It then returns the entry for the attribute id, or creates a default marked as added
 * when none exists. Save walks every cached list and issues DELETE, INSERT or UPDATE per value
 * according to its state, optionally inside a transaction it begins itself. SetEntity moves all
 * cached values to a new entity id. DeepClone copies the cache with cloned values.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

using Fenrovo.CompactFramework;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.Collections;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.Taltedex.Business.Data;

namespace Fenrovo.Taltedex.Business.Model.Common
{
    public class CustomAttributesRepository : IDeepCloneable<CustomAttributesRepository>
    {
        #region Fields

        /// <summary>
        /// This field changes only through SetEntity.
        /// </summary>
        private int _entityID;
        private readonly CustomAttributeEntity _attributeEntity;
		/// <summary>
		/// Each list holds the values of every attribute of that type for this entity.
		/// GetCachedValue and UpdateCachedValue cast these lists to List.
		/// </summary>
		private readonly Dictionary<CustomAttributeType, IList<ICustomAttributeValue>> _repository =
			new Dictionary<CustomAttributeType, IList<ICustomAttributeValue>>();

        #endregion

        #region Construction

        public CustomAttributesRepository(int entityID, CustomAttributeEntity attributeEntity)
        {
            _entityID = entityID;
            _attributeEntity = attributeEntity;
        }

        /// <summary>
        /// The entity id and the entity kind are shared with the source, and every value list is
        /// deep-cloned.
        /// </summary>
        protected CustomAttributesRepository(CustomAttributesRepository instance)
        {
            _entityID = instance._entityID;
            _attributeEntity = instance._attributeEntity;
            foreach(KeyValuePair<CustomAttributeType, IList<ICustomAttributeValue>> valuePair in instance._repository)
                _repository.Add(valuePair.Key, valuePair.Value.DeepClone());
        }

        #endregion

        #region Properties

        #endregion

        #region Methods

		public ICustomAttributeValue GetCachedValue(string propertyName)
        {
            return GetCachedValue(CustomAttributeInfo.GetByPropertyName(propertyName));
        }
		public ICustomAttributeValue GetCachedValue(CustomAttributeInfo customAttribute)
        {
            // No database access happens here. The result is null when the type has not been
            // loaded yet or has no entry for the attribute id.
            if (_repository.ContainsKey(customAttribute.Type))
                return ((List<ICustomAttributeValue>)_repository[customAttribute.Type]).Find(delegate (ICustomAttributeValue v)
                {
                    return v.AttributeID == customAttribute.ID; 
                });
            return null;
        }

		public void UpdateCachedValue(string propertyName, ICustomAttributeValue newValue)
        {
            UpdateCachedValue(CustomAttributeInfo.GetByPropertyName(propertyName), newValue);
        }
		public void UpdateCachedValue(CustomAttributeInfo customAttribute, ICustomAttributeValue newValue)
        {
            // Nothing happens when the type is not loaded or the attribute has no cached entry.
            // Save only walks the lists, so an entry removed here produces no SQL.
            if (_repository.ContainsKey(customAttribute.Type))
            {
                List<ICustomAttributeValue> valueList = (List<ICustomAttributeValue>)_repository[customAttribute.Type];
                ICustomAttributeValue oldValue = valueList.Find(delegate (ICustomAttributeValue v)
                {
                    return v.AttributeID == customAttribute.ID;
                });
                // Because != on interface types compares references, passing the cached object
                // itself changes nothing.
                if (oldValue != null && oldValue != newValue)
                {
                    valueList.Remove(oldValue);
                    // A null newValue, or one for a different attribute id, leaves the old entry
                    // removed and adds nothing.
                    if (newValue != null && customAttribute.ID == newValue.AttributeID) valueList.Add(newValue);
                }
            }
        }

		public ICustomAttributeValue GetValue(string propertyName)
        {
            return GetValue(CustomAttributeInfo.GetByPropertyName(propertyName));
        }
        
        public ICustomAttributeValue GetValue(CustomAttributeInfo customAttribute)
        {
			// One query per attribute type fills the cache for all attributes of that type at
			// once.
			if (!_repository.ContainsKey(customAttribute.Type))
            {
				var valueList = new List<ICustomAttributeValue>();

                // Most types use one value column. Period uses two, which Save fills as Start and
                // End.
                var valueColumns = CustomAttributesDbHelper.GetValueColumnNames(customAttribute.Type).ToArray();
                // Table and column names come from CustomAttributesDbHelper and are bracketed,
                // while the entity id is passed as a parameter.
                string sqlSelect = string.Format("SELECT [AttributeID], {0} FROM [{1}] WHERE [{2}] = @entityID",
                    String.Join(", ", valueColumns.Select(columnName => String.Format("[{0}]", columnName)).ToArray()),
                    CustomAttributesDbHelper.GetValuesTableName(_attributeEntity, customAttribute.Type),
                    CustomAttributesDbHelper.GetEntityColumnName(_attributeEntity));

                using (var reader = DataContext.Database.ExecuteReader(sqlSelect, 
                    DataContext.Database.CreateParameter("entityID", DbType.Int32, _entityID)))
                {
                    while (reader.Read())
                    {
                        // Ordinal 0 is AttributeID and the value columns follow from ordinal 1.
                        // With several columns, the values are packed in column order for
                        // CreateValue.
                        if (valueColumns.Length == 1)
                        {
                            valueList.Add(CreateValue(reader.GetInt32(0), customAttribute.Type, reader.GetValue(1)));
                        }
                        else
                        {
                            var values = new object[valueColumns.Length];
                            for (int i = 0; i < values.Length; i++) values[i] = reader.GetValue(i + 1);
                            valueList.Add(CreateValue(reader.GetInt32(0), customAttribute.Type, values));
                        }
                    }
                }
                // The list is cached even when empty, so later calls for any attribute of this
                // type skip the query.
                _repository.Add(customAttribute.Type, valueList);
            }

            var value = GetCachedValue(customAttribute);
            if (value == null)
            {
                // When the metadata defines UnspecifiedID, the new value is built from that id as
                // if it had been read from the database.
                if (customAttribute.UnspecifiedID.HasValue)
                    value = CreateValue(customAttribute.ID, customAttribute.Type, customAttribute.UnspecifiedID.Value);
                else
                    value = CreateDefaultValue(customAttribute);
                // Marking the value as added makes Save consider it for an INSERT. Hierarchy and
                // list values that are still empty are skipped there.
                value.SetAdded();
                _repository[customAttribute.Type].Add(value);
            }
            return value;
        }

        public void SetEntity(ITaltedexBusinessObject parent)
        {
            Guard.ArgumentNull(parent, "parent");

            // An unchanged id leaves the cached values as they are.
            if (_entityID == parent.ID) return;

            _entityID = parent.ID;
            foreach (KeyValuePair<CustomAttributeType, IList<ICustomAttributeValue>> valuePair in _repository)
            {
				foreach (ICustomAttributeValue customAttribute in _repository[valuePair.Key])
                    customAttribute.SetParent(parent);
            }
        }

        public void Save(bool inTransaction)
        {
            try
            {
                // A transaction is begun only when asked for, and the commit or rollback below
                // follows the same flag.
                if (inTransaction) DataContext.Database.BeginTransaction();

                foreach(var valuePair in _repository)
                {
					var customAttributeType = valuePair.Key;
					var valueColumns = CustomAttributesDbHelper.GetValueColumnNames(customAttributeType).ToArray();

					// The three statements are built once per attribute type. One command object
					// is reused for all of them, with CommandText switched per value while the
					// parameters stay attached.
					string sqlUpdate = string.Format("UPDATE [{0}] SET [_Dirty] = @dirty, {1} WHERE [{2}] = @entityID AND [AttributeID] = @attributeID",
						CustomAttributesDbHelper.GetValuesTableName(_attributeEntity, customAttributeType),
						String.Join(", ", valueColumns.Select(name => String.Format("[{0}] = @{0}", name)).ToArray()),
						CustomAttributesDbHelper.GetEntityColumnName(_attributeEntity));

					string sqlInsert = string.Format("INSERT INTO [{0}]([_Dirty], [{1}], [AttributeID], {2}) VALUES(@dirty, @entityID, @attributeID, {3})",
						CustomAttributesDbHelper.GetValuesTableName(_attributeEntity, customAttributeType),
						CustomAttributesDbHelper.GetEntityColumnName(_attributeEntity),
						String.Join(", ", valueColumns.Select(name => String.Format("[{0}]", name)).ToArray()),
						String.Join(", ", valueColumns.Select(name => String.Format("@{0}", name)).ToArray()));

					string sqlDelete = string.Format("DELETE FROM [{0}] WHERE [{1}] = @entityID AND [AttributeID] = @attributeID",
						CustomAttributesDbHelper.GetValuesTableName(_attributeEntity, customAttributeType),
						CustomAttributesDbHelper.GetEntityColumnName(_attributeEntity));

                    // создать команду выполнения и добавить параметры выполнения
					using (var command = DataContext.Database.CreateSqlStringCommand(sqlUpdate))
						{
						// Every row this method writes gets the dirty flag set to true.
						DataContext.Database.AddParameter(command, "dirty", DbType.Boolean, true);
						DataContext.Database.AddParameter(command, "entityID", DbType.Int32, _entityID);
						// This parameter is created without a value and filled in for each row.
						DataContext.Database.AddParameter(command, "attributeID", DbType.Int32);

                        var dbType = CustomAttributesDbHelper.GetDbType(customAttributeType);
						// All value columns of a type share one DbType from the helper.
						foreach (var valueColumn in valueColumns)
							DataContext.Database.AddParameter(command, valueColumn, dbType);

						foreach(ICustomAttributeValue value in valuePair.Value)
						{
							if (value.State == ObjectState.Unmodified) continue;

							// Специальный случай для иерархических и списочных атрибутов
							// Не требуется сохранять атрибуты с обнуленными значениями при добавлении
							if ((customAttributeType == CustomAttributeType.Hierarchy ||
								customAttributeType == CustomAttributeType.List) && value.State == ObjectState.Added && value.IsEmpty)
								continue;

							// A deleted value is removed before the equality check below, so a
							// deletion runs even when the value never changed.
							if (value.State == ObjectState.Deleted)
							{
								// Удалили атрибут
								command.CommandText = sqlDelete;
								command.Parameters["@attributeID"].Value = value.AttributeID;
								DataContext.Database.ExecuteNonQuery(command);
								continue;
							}
                            // An added value that still holds its construction value is never
                            // inserted. For example, a default integer created by GetValue keeps
                            // int.MinValue unless Value is set.
                            if (object.Equals(value.OriginalValue, value.Value)) continue;

							// Атрибут добавлен или изменен
							command.CommandText = value.State == ObjectState.Added ? sqlInsert : sqlUpdate;
							command.Parameters["@attributeID"].Value = value.AttributeID;

							if (valueColumns.Length == 1)
							{
								// Значение хранится в одной колонке
								command.Parameters["@" + valueColumns[0]].Value = value.Value;
							}
							else if (customAttributeType == CustomAttributeType.Period)
							{
								// Значение периода времяни
								TimePeriod period = (TimePeriod)value.Value;
								command.Parameters["@Start"].Value = period.Start;
								command.Parameters["@End"].Value = period.End;
							}
							DataContext.Database.ExecuteNonQuery(command);
						}
                    }
                }

                // The commit runs only after every type's statements have executed without an
                // exception.
                if (inTransaction) DataContext.Database.CommitTransaction();
            }
            catch (Exception)
            {
                // The rollback runs only when this method began the transaction, and throw
                // rethrows the original exception with its stack trace.
                if (inTransaction) DataContext.Database.RollbackTransaction();
                throw;
            }
        }

		/// <summary>
		/// Hierarchy and list values start at the default item for the attribute's Levels, or at 0
		/// when there is none. Decimal and integer values start at MinValue, which IsEmpty treats
		/// as empty. Text starts as null, Boolean as false, and Date and Period at their defaults.
		/// </summary>
		private ICustomAttributeValue CreateDefaultValue(CustomAttributeInfo customAttribute)
        {
            switch (customAttribute.Type)
            {
                case CustomAttributeType.Hierarchy:
                    var hierarchyItem = customAttribute.GetDefaultItem(customAttribute.Levels);
                    return new HierarchyAttributeValue(_entityID, customAttribute.ID, hierarchyItem != null ? hierarchyItem.ID : 0);
                case CustomAttributeType.List:
                    var listItem = customAttribute.GetDefaultItem(customAttribute.Levels);
					return new ListAttributeValue(_entityID, customAttribute.ID, listItem != null ? listItem.ID : 0);
                case CustomAttributeType.Text:
					return new TextAttributeValue(_entityID, customAttribute.ID);
                case CustomAttributeType.Decimal:
					return new DecimalAttributeValue(_entityID, customAttribute.ID, decimal.MinValue);
                case CustomAttributeType.Integer:
					return new IntegerAttributeValue(_entityID, customAttribute.ID, int.MinValue);
                case CustomAttributeType.Boolean:
					return new BooleanAttributeValue(_entityID, customAttribute.ID);
                case CustomAttributeType.Date:
					return new DateAttributeValue(_entityID, customAttribute.ID);
                case CustomAttributeType.Period:
					return new PeriodAttributeValue(_entityID, customAttribute.ID);
            }
			throw new BugCheckException(string.Format("Invalid custom attribute type: {0}", customAttribute.Type));
        }

		/// <summary>
		/// values[0] is the raw column value, converted through TypeHelper and then System.Convert.
		/// Period alone reads values[1] as its end.
		/// </summary>
		private ICustomAttributeValue CreateValue(int attributeID, CustomAttributeType attributeType, params object[] values)
        {
            switch (attributeType)
            {
                case CustomAttributeType.Hierarchy:
					return new HierarchyAttributeValue(_entityID, attributeID, Convert.ToInt32(TypeHelper.ConvertValue(values[0], typeof(int))));
                case CustomAttributeType.List:
					return new ListAttributeValue(_entityID, attributeID, Convert.ToInt32(TypeHelper.ConvertValue(values[0], typeof(int))));
                case CustomAttributeType.Text:
					return new TextAttributeValue(_entityID, attributeID, Convert.ToString(TypeHelper.ConvertValue(values[0], typeof(string))));
                case CustomAttributeType.Decimal:
					return new DecimalAttributeValue(_entityID, attributeID, Convert.ToDecimal(TypeHelper.ConvertValue(values[0], typeof(decimal))));
                case CustomAttributeType.Integer:
					return new IntegerAttributeValue(_entityID, attributeID, Convert.ToInt32(TypeHelper.ConvertValue(values[0], typeof(int))));
                case CustomAttributeType.Boolean:
					return new BooleanAttributeValue(_entityID, attributeID, Convert.ToBoolean(TypeHelper.ConvertValue(values[0], typeof(bool))));
                case CustomAttributeType.Date:
					return new DateAttributeValue(_entityID, attributeID, Convert.ToDateTime(TypeHelper.ConvertValue(values[0], typeof(DateTime))));
				case CustomAttributeType.Period:
					
					// The attribute format picks the period kind: Date gives Date, Time gives
					// Time, and any other format keeps DateTime.
					TimePeriodKind periodKind = TimePeriodKind.DateTime;
					CustomAttributeFormat format = CustomAttributeInfo.GetByID(attributeID).Format;
					switch (format)
					{
						case CustomAttributeFormat.Date: periodKind = TimePeriodKind.Date; break;
						case CustomAttributeFormat.Time: periodKind = TimePeriodKind.Time; break;
					}
					TimePeriod period = new TimePeriod(Convert.ToDateTime(TypeHelper.ConvertValue(values[0], typeof(DateTime))),
						Convert.ToDateTime(TypeHelper.ConvertValue(values[1], typeof(DateTime))), periodKind);

					return new PeriodAttributeValue(_entityID, attributeID, period);
            }
			// An attribute type with no case above ends here with a BugCheckException.
			throw new BugCheckException(string.Format("Invalid custom attribute type: {0}", attributeType));
        }

        #endregion

        #region ICloneable Members

		public CustomAttributesRepository DeepClone()
        {
			return new CustomAttributesRepository(this);
        }

		object IDeepCloneable.DeepClone()
		{
			return this.DeepClone();
		}

		#endregion
	}
}
