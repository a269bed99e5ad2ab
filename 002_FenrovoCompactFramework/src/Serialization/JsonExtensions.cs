/*
 * Writes and reads JSON with Newtonsoft's JsonTextWriter and JsonTextReader for IJsonSerializable
 * types, plain values, lists and dictionaries. A list is written as an object holding
 * isBindingList, itemType (an assembly-qualified name) and items, and is read back as a List or
 * BindingList of that type created by reflection. The custom-object variants wrap a value as
 * {"$type":..., "$object":...} so its concrete class can be recreated. Each reader loops over
 * tokens, remembers the last property name and stops at the closing EndObject, so property order
 * matters where one value is needed to handle another.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using Newtonsoft.Json;

using Fenrovo.CompactFramework.Reflection;
using Fenrovo.CompactFramework.Utils;

namespace Fenrovo.CompactFramework.Serialization
{
	public static class JsonExtensions
	{
		#region Serialization

		/// <summary>
		/// The property is written only when value differs from skippedValue by object.Equals, so
		/// defaults drop out of the output: WritePropertyValue("count", 0) writes nothing for an
		/// int.
		/// </summary>
		public static void WritePropertyValue<V>(this JsonTextWriter writer, string name, V value, V skippedValue = default(V))
		{
			if (!Equals(value, skippedValue))
			{
				writer.WritePropertyName(name);
				writer.WriteValue(value);
			}
		}

		public static void WritePropertyObject(this JsonTextWriter writer, string name, IJsonSerializable instance)
		{
			// A null instance writes nothing, not even the name, so a reader leaves its target at
			// the default.
			if (instance != null)
			{
				writer.WritePropertyName(name);
				instance.WriteJson(writer);
			}
		}

		public static void WritePropertyObject<V>(this JsonTextWriter writer, string name, V instance)
		{
			// Serializable values go out as nested objects; anything else is written as a plain
			// value unless it equals default(V), which includes null.
			if (instance is IJsonSerializable)
			{
				writer.WritePropertyObject(name, instance as IJsonSerializable);
				return;
			}
			writer.WritePropertyValue(name, instance, default(V));
		}

		public static void WritePropertyCustomObject(this JsonTextWriter writer, string name, object instance)
		{
			// Serializable instances are wrapped with their type name so ReadPropertyCustomObject
			// can recreate the concrete class; other values are written unless null.
			if (instance is IJsonSerializable)
			{
				writer.WritePropertyName(name);
				writer.WriteCustomObject(instance as IJsonSerializable);
				return;
			}
			writer.WritePropertyValue(name, instance, null);
		}

		public static void WritePropertyList(this JsonTextWriter writer, string name, IList list)
		{
			if (list != null)
			{
				writer.WritePropertyName(name);
				writer.WriteList(list);
			}
		}

		public static void WritePropertyList<T>(this JsonTextWriter writer, string name, IList<T> list)
		{
			if (list != null)
			{
				writer.WritePropertyName(name);
				writer.WriteList(list);
			}
		}

		public static void WritePropertyList<T>(this JsonTextWriter writer, string name, List<T> list)
		{
			writer.WritePropertyList(name, (IList<T>)list);
		}

		public static void WriteList<T>(this JsonTextWriter writer, IList<T> list)
		{
			// The item type comes from T, not from the contents, so an empty list still records
			// it.
			writer.WriteList((IList)list, typeof(T));
		}

		public static void WriteList(this JsonTextWriter writer, IList list)
		{
			// When no item type can be found, nothing at all is written.
			var itemType = list.GetListItemType();
			if (itemType != null) writer.WriteList(list, itemType);
		}

		/// <summary>
		/// For a non-empty BindingList this gives
		/// {"isBindingList":true,"itemType":...,"items":[...]}. isBindingList is omitted when false
		/// and items when the list is empty, so an empty List&lt;int&gt; writes only itemType.
		/// </summary>
		public static void WriteList(this JsonTextWriter writer, IList list, Type itemType)
		{
			writer.WriteStartObject();
			writer.WritePropertyValue("isBindingList", list is System.ComponentModel.IBindingList, false);
			writer.WritePropertyValue("itemType", itemType.AssemblyQualifiedName);
			if (list.Count > 0)
			{
				writer.WritePropertyName("items");
				writer.WriteStartArray();
				foreach (var item in list)
				{
					// Serializable items carry no type tag, so reading them back creates every
					// item as exactly itemType.
					var jsonItem = item as IJsonSerializable;
					if (jsonItem != null) jsonItem.WriteJson(writer);
					else writer.WriteValue(item);
				}
				writer.WriteEndArray();
			}
			writer.WriteEndObject();
		}

		public static void WriteCustomObject(this JsonTextWriter writer, IJsonSerializable instance)
		{
			writer.WriteStartObject();
			// $type goes before $object because the reader creates the instance when it reads
			// $type and needs it once $object arrives.
			writer.WritePropertyValue("$type", instance.GetType().AssemblyQualifiedName);
			writer.WritePropertyName("$object");
			instance.WriteJson(writer);
			writer.WriteEndObject();
		}

		public static void WriteCustomObjectsList<T>(this JsonTextWriter writer, IList<T> list)
		{
			writer.WriteCustomObjectsList((IList)list, typeof(T));
		}

		public static void WriteCustomObjectsList(this JsonTextWriter writer, IList list, Type itemType)
		{
			writer.WriteStartObject();
			writer.WritePropertyValue("isBindingList", list is System.ComponentModel.IBindingList, false);
			writer.WritePropertyValue("itemType", itemType.AssemblyQualifiedName);
			if (list.Count > 0)
			{
				writer.WritePropertyName("items");
				writer.WriteStartArray();
				foreach (var item in list)
				{
					var jsonItem = item as IJsonSerializable;
					// Each item carries its own $type, so a list typed by a base class can hold
					// subclasses and get them back.
					if (jsonItem != null) writer.WriteCustomObject(jsonItem);
					else writer.WriteValue(item);
				}
				writer.WriteEndArray();
			}
			writer.WriteEndObject();
		}

		/// <summary>
		/// keyType and valueType are written, but ReadDictionary skips them and uses its own type
		/// arguments.
		/// </summary>
		public static void WriteDictionary<K, V>(this JsonTextWriter writer, Dictionary<K, V> dictionary)
		{
			writer.WriteStartObject();
			writer.WritePropertyValue("keyType", typeof(K).AssemblyQualifiedName);
			writer.WritePropertyValue("valueType", typeof(V).AssemblyQualifiedName);
			if (dictionary.Count > 0)
			{
				writer.WritePropertyName("items");
				writer.WriteStartArray();
				foreach(var item in dictionary)
				{
					writer.WriteStartObject();
					// A key or value equal to its type's default is omitted, and the reader
					// restores that default, so a value of 0 for an int survives the round trip.
					writer.WritePropertyObject("key", item.Key);
					writer.WritePropertyObject("value", item.Value);
					writer.WriteEndObject();
				}
				writer.WriteEndArray();
			}
			writer.WriteEndObject();
		}

		#endregion

		#region Deserialization

		public static void ReadPropertyValue<V>(this JsonTextReader reader, ref V instance)
		{
			// Assigns only when the current token matches the kind GetJsonToken expects for V;
			// otherwise instance keeps its value, e.g. V=int on a Float token is left unchanged.
			if (reader.TokenType == GetJsonToken(typeof(V))) instance = (V)reader.Value.ConvertValue(typeof(V));
		}

		public static bool TryReadPropertyValue<V>(this JsonTextReader reader, out V value)
		{
			// Same test as ReadPropertyValue, but a mismatch is reported as false with default(V).
			if (reader.TokenType == GetJsonToken(typeof(V)))
			{
				value = (V)reader.Value.ConvertValue(typeof(V));
				return true;
			}
			value = default(V);
			return false;
		}

		public static object ReadPropertyCustomObject(this JsonTextReader reader)
		{
			object result = null;
			bool readCompleted = false;
			string currentProperty = null;
			// A fresh reader is advanced once so its first token is inspected; a reader already on
			// a token is used where it stands.
			if (reader.TokenType == JsonToken.None) reader.Read();
			if (reader.TokenType != JsonToken.StartObject)
			{
				// A non-object token is returned as its raw value, such as a string or a boxed
				// long.
				result = reader.Value;
			}
			else
			{
				// The loop ends at the first EndObject it sees, so ReadJson has to consume the
				// payload through its own closing token, or the payload's EndObject would end the
				// wrapper early.
				while (!readCompleted && reader.Read())
				{
					if (reader.TokenType == JsonToken.PropertyName)
						currentProperty = reader.Value.ToString();
					else if (reader.TokenType == JsonToken.EndObject)
						readCompleted = true;
					else if (currentProperty != null)
					{
						if (currentProperty == "$type")
						{
							// A type that can't be resolved or isn't IJsonSerializable leaves
							// result null, and a later $object is then skipped.
							var objectType = Type.GetType(Convert.ToString(reader.Value));
							if (typeof(IJsonSerializable).IsAssignableFrom(objectType))
								result = Reflect.CreateInstance(objectType) as IJsonSerializable;
						}
						else if (currentProperty == "$object" && result != null)
							((IJsonSerializable)result).ReadJson(reader);
					}
				}
			}
			return result;
		}

		public static V ReadPropertyObject<V>(this JsonTextReader reader)
		{
			var result = default(V);
			// A StartObject token requires V to implement IJsonSerializable; any other token goes
			// through ReadPropertyValue, starting from default(V).
			if (reader.TokenType == JsonToken.StartObject)
			{
				// Read into one boxed copy, so a value type keeps what was read.
				object instance = Reflect.CreateInstance<V>();
				((IJsonSerializable)instance).ReadJson(reader);
				result = (V)instance;
			}
			else
				reader.ReadPropertyValue(ref result);
			return result;
		}

		public static IJsonSerializable ReadPropertyObject(this JsonTextReader reader, Type objectType)
		{
			IJsonSerializable result = null;
			// Returns null unless the reader is on StartObject, objectType is given and its
			// instance implements IJsonSerializable.
			if (reader.TokenType == JsonToken.StartObject && objectType != null)
			{
				result = Reflect.CreateInstance(objectType) as IJsonSerializable;
				if (result != null) result.ReadJson(reader);
			}
			return result;
		}


		public static IList<T> ReadList<T>(this JsonTextReader reader)
		{
			// Gives null when the rebuilt list's item type differs from T, e.g. a stored itemType
			// of int read through ReadList<long>.
			return reader.ReadList() as IList<T>;
		}

		public static IList ReadList(this JsonTextReader reader)
		{
			var readCompleted = false;
			string currentProperty = null;
			IList result = null;
			var isBindingList = false;
			Type itemType = null;
			bool isJsonSerializable = false;
			while (!readCompleted && reader.Read())
			{
				if (reader.TokenType == JsonToken.PropertyName)
					currentProperty = reader.Value.ToString();
				else if (reader.TokenType == JsonToken.EndObject)
					readCompleted = true;
				else if (currentProperty != null)
				{
					if (currentProperty == "isBindingList")
						isBindingList = Convert.ToBoolean(reader.Value);
					else if (currentProperty == "itemType")
					{
						// The list is created here, so isBindingList must already have been read;
						// an items array that comes before itemType is skipped because result is
						// still null.
						itemType = Type.GetType(Convert.ToString(reader.Value));
						isJsonSerializable = typeof(IJsonSerializable).IsAssignableFrom(itemType);
						result = Activator.CreateInstance((isBindingList ? typeof(BindingList<>) : typeof(List<>)).MakeGenericType(new[] { itemType })) as IList;
					}
					else if (currentProperty == "items" && reader.TokenType == JsonToken.StartArray && result != null)
					{
						bool arrayCompleted = false;
						while (!arrayCompleted && reader.Read())
						{
							if (reader.TokenType != JsonToken.EndArray)
							{
								// Serializable items get a new itemType instance filled by
								// ReadJson; other items are the token's raw value passed through
								// ConvertValue, e.g. the long that JsonTextReader gives for 5,
								// converted for a List<int>.
								if (isJsonSerializable)
								{
									var jsonItem = Reflect.CreateInstance(itemType) as IJsonSerializable;
									// Items whose instance can't be created are dropped, so the
									// list can be shorter than the stored array.
									if (jsonItem != null)
									{
										jsonItem.ReadJson(reader);
										result.Add(jsonItem);
									}
								}
								else
									result.Add(reader.Value.ConvertValue(itemType));
							}
							else
								arrayCompleted = true;
						}
					}
				}
			}
			return result;
		}

		public static IList<T> ReadCustomObjectsList<T>(this JsonTextReader reader)
		{
			return reader.ReadCustomObjectsList() as IList<T>;
		}

		public static IList ReadCustomObjectsList(this JsonTextReader reader)
		{
			var readCompleted = false;
			string currentProperty = null;
			IList result = null;
			var isBindingList = false;
			Type itemType = null;
			bool isJsonSerializable = false;
			while (!readCompleted && reader.Read())
			{
				if (reader.TokenType == JsonToken.PropertyName)
					currentProperty = reader.Value.ToString();
				else if (reader.TokenType == JsonToken.EndObject)
					readCompleted = true;
				else if (currentProperty != null)
				{
					if (currentProperty == "isBindingList")
						isBindingList = Convert.ToBoolean(reader.Value);
					else if (currentProperty == "itemType")
					{
						itemType = Type.GetType(Convert.ToString(reader.Value));
						isJsonSerializable = typeof(IJsonSerializable).IsAssignableFrom(itemType);
						result = Activator.CreateInstance((isBindingList ? typeof(BindingList<>) : typeof(List<>)).MakeGenericType(new[] { itemType })) as IList;
					}
					else if (currentProperty == "items" && reader.TokenType == JsonToken.StartArray && result != null)
					{
						bool arrayCompleted = false;
						while (!arrayCompleted && reader.Read())
						{
							if (reader.TokenType != JsonToken.EndArray)
							{
								if (isJsonSerializable)
								{
									// Each item is rebuilt from its own $type, so it may be a
									// subclass of itemType; a null result from an unresolved $type
									// is still added.
									var jsonItem = reader.ReadPropertyCustomObject();
									result.Add(jsonItem);
								}
								else
									result.Add(reader.Value.ConvertValue(itemType));
							}
							else
								arrayCompleted = true;
						}
					}
				}
			}
			return result;
		}

		public static Dictionary<K, V> ReadDictionary<K, V>(this JsonTextReader reader)
		{
			var readCompleted = false;
			string currentProperty = null;
			var result = new Dictionary<K, V>();
			while (!readCompleted && reader.Read())
			{
				if (reader.TokenType == JsonToken.PropertyName)
					currentProperty = reader.Value.ToString();
				else if (reader.TokenType == JsonToken.EndObject)
					readCompleted = true;
				else if (currentProperty != null)
				{
					// The stored type names are stepped over unused; K and V come from the caller.
					if (currentProperty == "keyType")
					{
					}
					else if (currentProperty == "valueType")
					{
					}
					else if (currentProperty == "items" && reader.TokenType == JsonToken.StartArray)
					{
						bool arrayCompleted = false;
						while (!arrayCompleted && reader.Read())
						{
							if (reader.TokenType != JsonToken.EndArray)
							{
								// A key or value missing from an entry stays at default(K) or
								// default(V), which matches the writer leaving defaults out.
								var key = default(K);
								var value = default(V);
								var iteratorCompleted = false;
								string iteratorProperty = null;
								while (!iteratorCompleted && reader.Read())
								{
									if (reader.TokenType == JsonToken.PropertyName)
										iteratorProperty = reader.Value.ToString();
									else if (reader.TokenType == JsonToken.EndObject)
									{
										iteratorCompleted = true;
										// Dictionary.Add throws on a repeated key, and on a null
										// key when K is a reference type and the entry had no key.
										result.Add(key, value);
									}
									else if (iteratorProperty != null)
									{
										if (iteratorProperty == "key")
											key = reader.ReadPropertyObject<K>();
										else if (iteratorProperty == "value")
											value = reader.ReadPropertyObject<V>();
									}
								}
							}
							else
								arrayCompleted = true;
						}
					}
				}
			}
			return result;
		}
		#endregion

		#region Helpers

		private static JsonToken GetJsonToken(Type type)
		{
			// Nullable types map as their underlying type and enums as their underlying integer
			// type, so int? and an int-based enum both expect Integer; anything else, such as Guid
			// or a class, expects StartObject.
			switch (Type.GetTypeCode(type.IsNullable() ? Nullable.GetUnderlyingType(type) : type))
			{
				case TypeCode.Boolean:
					return JsonToken.Boolean;
				case TypeCode.DateTime:
					return JsonToken.Date;
				case TypeCode.Byte:
				case TypeCode.SByte:
				case TypeCode.Int16:
				case TypeCode.UInt16:
				case TypeCode.Int32:
				case TypeCode.UInt32:
				case TypeCode.Int64:
				case TypeCode.UInt64:
					return JsonToken.Integer;
				case TypeCode.Single:
				case TypeCode.Double:
				case TypeCode.Decimal:
					return JsonToken.Float;
				case TypeCode.String:
					return JsonToken.String;
				default:
					return JsonToken.StartObject;
			}
		}
		#endregion
	}
}
