/*
 * Turns IJsonSerializable objects, lists and dictionaries into JSON strings and back by pairing
 * each call with the matching writer or reader method in JsonExtensions. Each serialize method
 * writes through a JsonTextWriter over a StringWriter and returns the text; each deserialize
 * method reads a JsonTextReader over a StringReader. Text must be read back by the counterpart of
 * the method that wrote it, because the plain and the type-tagged custom forms differ in shape.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

using Fenrovo.CompactFramework.Logging;
using Fenrovo.CompactFramework.Reflection;
using Fenrovo.CompactFramework.Utils;

namespace Fenrovo.CompactFramework.Serialization
{
	public static class JsonHelper
	{
		private static readonly ILog Log = LogManager.GetLogger(typeof(JsonHelper));
		private static readonly ExecutionWatcher _watcher = new ExecutionWatcher(Log);

		#region Serialization
		public static string SerializeObject<T>(this T instance)
		{
			var serializable = instance as IJsonSerializable;
			// Anything that isn't IJsonSerializable, null included, gives null instead of JSON.
			if (serializable == null) return null;
			using (var sw = new StringWriter())
			{
				// The JsonTextWriter is closed before ToString so that its buffered output has
				// reached the StringWriter.
				using (JsonTextWriter jsw = new JsonTextWriter(sw))
					serializable.WriteJson(jsw);
				return sw.ToString();
			}
		}

		public static T DeserializeObject<T>(this string jsonText)
		{
			// Empty text or a T that isn't IJsonSerializable gives default(T), e.g. 0 for int,
			// without reading.
			if (string.IsNullOrEmpty(jsonText) || !typeof(IJsonSerializable).IsAssignableFrom(typeof(T))) return default(T);
			var instance = Reflect.CreateInstance<T>();
			using (var sr = new StringReader(jsonText))
			using (JsonTextReader jsr = new JsonTextReader(sr))
				((IJsonSerializable)instance).ReadJson(jsr);
			return instance;
		}

		public static string SerializeCustomObject<T>(this T instance)
		{
			var serializable = instance as IJsonSerializable;
			if (serializable == null) return null;
			using (var sw = new StringWriter())
			{
				using (JsonTextWriter jsw = new JsonTextWriter(sw))
					jsw.WriteCustomObject(serializable);
				return sw.ToString();
			}
		}

		public static T DeserializeCustomObject<T>(this string jsonText)
		{
			if (string.IsNullOrEmpty(jsonText)) return default(T);
			T instance;
			using (var sr = new StringReader(jsonText))
			using (JsonTextReader jsr = new JsonTextReader(sr))
				instance = (T)jsr.ReadPropertyCustomObject();
			return instance;
		}

		public static string SerializeList(this IList list)
		{
			if (list == null) return null;
			using (var sw = new StringWriter())
			{
				using (JsonTextWriter jsw = new JsonTextWriter(sw))
					jsw.WriteList(list);
				return sw.ToString();
			}
		}

		public static IList DeserializeList(this string jsonText)
		{
			// Text with no tokens, such as whitespace, gives null because ReadList's loop never
			// runs.
			using (var sr = new StringReader(jsonText))
			using (JsonTextReader jsr = new JsonTextReader(sr))
				return jsr.ReadList();
		}

		public static string SerializeList<T>(this IList<T> list)
		{
			using (var sw = new StringWriter())
			{
				using (JsonTextWriter jsw = new JsonTextWriter(sw))
					jsw.WriteList(list);
				return sw.ToString();
			}
		}

		public static IList<T> DeserializeList<T>(this string jsonText)
		{
			using (var sr = new StringReader(jsonText))
			using (JsonTextReader jsr = new JsonTextReader(sr))
				return jsr.ReadList<T>();
		}

		public static string SerializeCustomObjectsList<T>(this IList<T> list)
		{
			using (var sw = new StringWriter())
			{
				using (JsonTextWriter jsw = new JsonTextWriter(sw))
					jsw.WriteCustomObjectsList(list);
				return sw.ToString();
			}
		}

		public static IList<T> DeserializeCustomObjectsList<T>(this string jsonText)
		{
			// Null or empty text returns null before any reader is created.
			if (string.IsNullOrEmpty(jsonText)) return null;
			using (var sr = new StringReader(jsonText))
			using (JsonTextReader jsr = new JsonTextReader(sr))
				return jsr.ReadCustomObjectsList<T>();
		}

		public static string SerializeDictionary<K, V>(this Dictionary<K, V> dictionary)
		{
			using (var sw = new StringWriter())
			{
				using (JsonTextWriter jsw = new JsonTextWriter(sw))
					jsw.WriteDictionary(dictionary);
				return sw.ToString();
			}
		}

		/// <summary>
		/// Key and value types come from K and V; the type names stored in the text are ignored.
		/// </summary>
		public static Dictionary<K, V> DeserializeDictionary<K, V>(this string jsonText)
		{
			using (var sr = new StringReader(jsonText))
			using (JsonTextReader jsr = new JsonTextReader(sr))
				return jsr.ReadDictionary<K, V>();
		}

		/// <summary>
		/// A List is both an IList and an IList of T; this overload settles which one is meant.
		/// </summary>
		public static string SerializeList<T>(this List<T> list)
		{
			return SerializeList((IList<T>)list);
		}

		public static string SerializeUTCDateTime(DateTime dateTime)
		{
			// Rebuilding from the parts drops everything below a second, so 14:05:09.750 becomes
			// 14:05:09. Kind is kept, so ToUniversalTime converts Local and Unspecified values as
			// local time and leaves Utc alone. Trim strips the quotes JsonConvert puts around the
			// date string.
			return JsonConvert.SerializeObject( new DateTime( dateTime.Year, dateTime.Month, dateTime.Day, dateTime.Hour, dateTime.Minute, dateTime.Second, dateTime.Kind ).ToUniversalTime(), new JsonSerializerSettings { DateTimeZoneHandling = DateTimeZoneHandling.Utc } ).Trim( '"' );
		}

		#endregion
	}
}
