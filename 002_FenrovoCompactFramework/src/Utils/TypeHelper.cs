/*
 * Reflection and value-conversion helpers. The ConvertValue method tries a fixed order of rules,
 * going from null handling and direct assignment through enums, nullable unwrapping, registered
 * value components, booleans, strings, periods and dates to culture-aware number parsing. It
 * returns null rather than throwing for most values it cannot convert. The rule for value
 * components uses a static registry filled by RegisterValueComponent. The enum helpers work
 * together: names are turned into friendly names through string resources, and flag values are
 * split into single-bit members and joined into a list. The class also tests types, lists and
 * values, scans assemblies, turns one raising of a named event into an awaitable task and converts
 * sizes to and from text.
 */
#region Using Directives

using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Xml;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.Geolocation;
using Fenrovo.CompactFramework.Localization;

#endregion

namespace Fenrovo.CompactFramework.Utils
{
    public static class TypeHelper
	{
		#region Public methods

		public static Boolean IsNumeric(Type type)
		{
			Guard.ArgumentNull(type, "type");
			// Nullable types are unwrapped first, so int? counts as numeric.
			if (IsNullable(type))
			{
				type = Nullable.GetUnderlyingType(type);
			}
			if (type.IsPrimitive || (type == typeof(Decimal)))
            {
                // Boolean and Char are primitive but are not numbers. IntPtr and UIntPtr pass as
                // numeric, and so does Decimal, which is not primitive.
                return ((type != typeof(Boolean)) && (type != typeof(Char)));
            }
			return false;
		}

		public static Boolean IsNumeric(Object value)
		{
			Double temp;
			// Convert.ToString turns null into an empty string, which fails the parse, so null is
			// not numeric. NumberStyles.Any also accepts currency symbols, thousands separators,
			// exponents and parentheses in the current culture.
			String strValue = Convert.ToString(value).Trim();
			return Double.TryParse(strValue, NumberStyles.Any,
				CultureInfo.CurrentCulture.NumberFormat, out temp);
		}

		public static Boolean IsEmptyValue(this Object value)
		{
			// Empty means null, DBNull, a zero-length string (whitespace is not empty), an invalid
			// GpsPoint or a value component reporting IsEmpty.
			if (value != null && value != System.DBNull.Value)
            {
                String strValue = value as String;
                if (strValue != null && strValue.Length == 0) return true;
                if (value is GpsPoint && !((GpsPoint)value).IsValid) return true;
                IValueComponent valueComponent = value as IValueComponent;
				if (valueComponent != null && valueComponent.IsEmpty) return true;
                return false;
            }
            return true;
        }

        public static Boolean IsXml(String value)
        {
            if (String.IsNullOrEmpty(value)) return false;
            try
            {
                XmlDocument doc = new XmlDocument();
                // With no resolver, external DTDs and entities are not fetched while parsing. The
                // text must be a whole well-formed document with one root, or the caught exception
                // gives false.
                doc.XmlResolver = null;
                doc.LoadXml(value);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public static Boolean IsNullable(this Type type)
        {
            Guard.ArgumentNull(type, "type");
            return (type.IsGenericType && (type.GetGenericTypeDefinition() == typeof(Nullable<>)));
        }

		public static Boolean IsFrameworkType(Type type)
		{
			Guard.ArgumentNull(type, "type");
			// A prefix match on the assembly full name, so any assembly whose name starts with
			// this text counts.
			return type.Assembly.FullName.StartsWith("Fenrovo.CompactFramework");
		}

		/// <summary>
        /// Retrurns item type of list.
        /// </summary>
        /// <param name="list">Target list.</param>
        /// <returns>Item type.</returns>
        public static Type GetListItemType(this IList list)
        {
            // Tried in order: the array element type, then the runtime type of a non-null first
            // item (which may be a subclass of the declared item type), then the IList<> argument.
            // An empty non-generic list, or one whose first item is null, gives null.
            Guard.ArgumentNull(list, "list");
            Type result = null;
            Type listType = list.GetType();
            if (listType.IsArray)
            {
                result = listType.GetElementType();
            }
            else if ((list.Count > 0) && (list[0] != null))
            {
                result = list[0].GetType();
            }
            else if (listType.GetInterfaces().Any(interfaceType =>
                interfaceType.IsGenericType && (interfaceType.GetGenericTypeDefinition() == typeof(IList<>))))
            {
                // Takes the generic argument of the list's IList<> interface, so derived list
                // types without generic parameters of their own still yield the item type.
                result = listType.GetInterfaces().First(interfaceType =>
                    interfaceType.IsGenericType && (interfaceType.GetGenericTypeDefinition() == typeof(IList<>))).GetGenericArguments()[0];
            }
            return result;
        }

		public static Type[] GetTypesImplementing(Type interfaceType, Assembly targetAssembly)
		{
			Guard.ArgumentNull(interfaceType, "interfaceType");
			Guard.ArgumentNull(targetAssembly, "targetAssembly");
			// Interfaces and abstract classes are left out, because IsAbstract is true for both.
			return targetAssembly.GetTypes().Where(type => interfaceType.IsAssignableFrom(type) && (!type.IsAbstract)).ToArray();
		}

		public static Type[] GetInterfacesImplementing(Type interfaceType, Assembly targetAssembly)
		{
			Guard.ArgumentNull(interfaceType, "interfaceType");
			Guard.ArgumentNull(targetAssembly, "targetAssembly");
			// The interface passed in is itself assignable from itself, so it is part of the
			// result when it is declared in the target assembly.
			return targetAssembly.GetTypes().Where(type => interfaceType.IsAssignableFrom(type) && type.IsInterface).ToArray();
		}

        /// <summary>
        /// Assign handler for specific event from event source and convert event to await call.
        /// </summary>
        /// <typeparam name="T">Type of event arguments.</typeparam>
        /// <param name="eventSource">Event owner.</param>
        /// <param name="eventName">Event name.</param>
        /// <returns>Event args.</returns>
        public static Task<T> GetEventAsync<T>(this Object eventSource, String eventName) where T : EventArgs
        {
            // The handler is first set to null so the lambda can refer to itself and remove itself
            // on the first raise. The task therefore completes once. If no public event has that
            // name, it never completes. The event's delegate type must match EventHandler<T>, or
            // AddEventHandler throws.
            EventHandler<T> handler;
            TaskCompletionSource<T> tcs = new TaskCompletionSource<T>();
            Type type = eventSource.GetType();
            EventInfo eventInfo = type.GetEvent(eventName);
            if (eventInfo != null)
            {
                handler = null;
                handler = (sender, e) =>
                    {
                        eventInfo.RemoveEventHandler(eventSource, handler);
                        tcs.SetResult(e);
                    };
                eventInfo.AddEventHandler(eventSource, handler);
            }
            return tcs.Task;
        }

        /// <summary>
        /// Assign handler for specific event from event source and convert event to await call.
        /// </summary>
        /// <param name="eventSource">Event owner.</param>
        /// <param name="eventName">Event name.</param>
        /// <returns>Event args.</returns>
        public static Task GetEventAsync(this Object eventSource, String eventName)
        {
            EventHandler handler;
            TaskCompletionSource<EventArgs> tcs = new TaskCompletionSource<EventArgs>();
            // A null source throws here. The same self-removing handler pattern as the generic
            // overload applies, and the task never completes for an unknown event name.
            Type type = eventSource.GetType();
            EventInfo eventInfo = type.GetEvent(eventName);
            if (eventInfo != null)
            {
                handler = null;
                handler = (sender, e) =>
                {
                    eventInfo.RemoveEventHandler(eventSource, handler);
                    tcs.SetResult(e);
                };
                eventInfo.AddEventHandler(eventSource, handler);
            }
            return tcs.Task;
        }

        /// <summary>
		/// Convert value to or from nullable value.
		/// </summary>
		/// <param name="value">Target value.</param>
		/// <param name="type">Conversion type.</param>
		/// <returns>Converted value.</returns>
		/// <remarks>Allow convert nullable value to default type and default type to nullable.</remarks>
		public static Object ConvertValue(this Object value, Type type)
		{
			Guard.ArgumentNull(type, "type");
            if (value == null)
            {
                // Null becomes null for nullable targets and false for Boolean. It becomes null
                // for every other target, including value types such as Int32.
                if (IsNullable(type)) return null;
                return (Type.GetTypeCode(type) == TypeCode.Boolean) ? (Object)false : null;
            }
            Type sourceType = value.GetType();
            // Enum sources skip the shortcut so they can reach the enum-to-number and
            // enum-to-string rules below. For an Object target they are handed back further down.
            if (((sourceType == type) || type.IsAssignableFrom(sourceType)) && (!sourceType.IsEnum))
			{
				return value;
			}
			if (typeof(IValueComponent).IsAssignableFrom(type))
			{
			    // A registered component type converts the value to its registered value type, and
			    // the result is that value, not a component. Without a registration the value is
			    // returned unchanged.
			    return !_valueComponentRegistrations.ContainsKey(type) ? value : ConvertValue(value, _valueComponentRegistrations[type]);
			}
		    if (type.IsEnum)
            {
                try
                {
                    // The enum name is matched ignoring case. Numeric text such as "2" also
                    // parses. Anything unparsable gives null.
                    return Enum.Parse(type, value.ToString(), true);
                }
                catch
                {
                    return null;
                }
            }
			if (sourceType.IsEnum)
			{
			    // Example: an int-based enum converts to Int32 or Int32? through ChangeType.
			    // Converted to Int64, it falls through: its text is the member name, which fails
			    // the numeric check, so the result is null.
			    Type numberType = IsNullable(type) ? Nullable.GetUnderlyingType(type) : type;
			    if (numberType == Enum.GetUnderlyingType(sourceType))
                {
                    return Convert.ChangeType(value, numberType);
                }
			    if (type == typeof (String))
			    {
			        // String targets get the friendly name, or for flag enums the joined friendly
			        // names of the set flags.
			        return GetValuesList(sourceType, value);
			    }
                if (type == typeof(Object))
				{
					return value;
				}
			}
			if (IsNullable(type))
			{
				type = Nullable.GetUnderlyingType(type);
                if (type == null)
				{
					return null;
				}
                // DBNull gives null only for nullable targets. For others it falls through as
                // empty text, becoming "" for String, false for Boolean and null for numbers.
                if (value == DBNull.Value)
                {
                    return null;
                }
			}
			if (typeof(IValueComponent).IsAssignableFrom(sourceType))
			{
				// A component source is unwrapped, and its inner value is converted to the now
				// non-nullable target.
				return ConvertValue(((IValueComponent)value).Value, type);
			}
		    // Reached for Nullable of an enum, whose underlying enum was only exposed by the
		    // unwrapping above.
		    if (type.IsEnum)
            {
                try
                {
                    return Enum.Parse(type, value.ToString(), true);
                }
                catch
                {
                    return null;
                }
            }
            String text = value.ToString().Trim();
			if ((Type.GetTypeCode(type) == TypeCode.Boolean))
			{
				// Only "true" in any letter case or "1" gives true. Any other text, such as "yes"
				// or "-1", gives false.
				if ((String.Compare(text, Boolean.TrueString, StringComparison.OrdinalIgnoreCase) == 0) || (String.Compare(text, "1", StringComparison.OrdinalIgnoreCase) == 0))
                {
                    return true;
                }
			    return false;
			}
		    if ((Type.GetTypeCode(type) == TypeCode.String))
            {
                // Values of other types reach this point, so their text is trimmed. A string
                // source was already returned untrimmed by the assignability check.
                return text;
            }
            if ((type == typeof(TimePeriod)) && IsXml(text))
            {
                return TimePeriod.FromXml(text);
            }
			if (Type.GetTypeCode(type) == TypeCode.DateTime)
			{
				try
				{
					// The current culture is tried first, then the invariant culture. Null is
					// returned when both fail.
					return Convert.ToDateTime(text);
				}
				catch (Exception)
				{
					try
					{
						return Convert.ToDateTime(text, CultureInfo.InvariantCulture);
					}
					catch (Exception)
					{
						return null;
					}
				}
			}
		    // The numeric check and ParseNumber both use the current culture and NumberStyles.Any,
		    // so text passing here is read under the same rules.
		    if (!IsNumeric(text))
            {
                return null;
            }
		    try
		    {
		        // Out-of-range or fractional text, such as "300" for Byte or "1.5" for Int32,
		        // throws inside Parse and is caught, so the result is null. Char and non-numeric
		        // type codes also give null.
		        switch (Type.GetTypeCode(type))
		        {
		            case TypeCode.Byte:
		                return ParseNumber(text, Byte.Parse);
		            case TypeCode.Char:
		                return null;
		            case TypeCode.Decimal:
		                return ParseNumber(text, Decimal.Parse);
		            case TypeCode.Double:
		                return ParseNumber(text, Double.Parse);
		            case TypeCode.Int16:
		                return ParseNumber(text, Int16.Parse);
		            case TypeCode.Int32:
		                return ParseNumber(text, Int32.Parse);
		            case TypeCode.Int64:
		                return ParseNumber(text, Int64.Parse);
		            case TypeCode.SByte:
		                return ParseNumber(text, SByte.Parse);
		            case TypeCode.Single:
		                return ParseNumber(text, Single.Parse);
		            case TypeCode.UInt16:
		                return ParseNumber(text, UInt16.Parse);
		            case TypeCode.UInt32:
		                return ParseNumber(text, UInt32.Parse);
		            case TypeCode.UInt64:
		                return ParseNumber(text, UInt64.Parse);
		        }
		    }
		    catch
		    {
		    }
		    return null;
		}

		public static bool AreEqual(Object[] array1, Object[] array2)
		{
            if ((array1 == null) && (array2 == null) || (array1 == array2)) return true;
            // Arrays of different lengths are unequal. Otherwise the elements are compared in
            // pairs with the object overload.
            if ((array1 == null) && (array2 != null) || (array1 != null) && (array2 == null) || (array1.Length != array2.Length)) return false;
			for (int i = 0; i < array1.Length; i++)
			{
				if (!AreEqual(array1[i], array2[i])) return false;
			}
			return true;
        }

        public static Boolean AreEqual(Object value1, Object value2)
        {
            if ((value1 == null) && (value2 == null) || (value1 == value2)) return true;
			// The first check already covered both-null, so value1 being null here means only one
			// side is null.
			if (((value1 != null) && (value2 == null)) || (value1 == null)) return false;
			IValueComponent valueComposite = value1 as IValueComponent;
			if (valueComposite != null)
			{
				// A value component on either side decides equality through its own Equals.
				return valueComposite.Equals(value2);
			}
			valueComposite = value2 as IValueComponent;
			if (valueComposite != null)
			{
				return valueComposite.Equals(value1);
			}
			MulticastDelegate eventHandler1 = value1 as MulticastDelegate;
			if (eventHandler1 != null)
            {
	            // Delegates count as equal when their methods share a name, whatever the target
	            // instance or declaring type. value2 is cast without a check, so it must also be a
	            // delegate.
	            return (eventHandler1.Method.Name == ((MulticastDelegate)value2).Method.Name);
            }
			return Object.Equals(value1, value2);
        }

		public static void RegisterValueComponent(Type componentType, Type valueType)
		{
			// The first registration for a component type wins. Later ones for the same type are
			// ignored without error.
			if (!_valueComponentRegistrations.ContainsKey(componentType))
			{
				_valueComponentRegistrations.Add(componentType, valueType);
			}
		}

		private static T ParseNumber<T>(string text, ParseDelegate<T> parseFunc)
        {
            // Every numeric target parses with NumberStyles.Any and the current culture.
            return parseFunc(text, NumberStyles.Any, CultureInfo.CurrentCulture.NumberFormat);
        }

        public static String ConvertSizeToString(Size size)
        {
            if (!size.IsEmpty)
            {
                // The format is "width;height". An empty size, with both sides zero, gives an
                // empty string.
                return String.Format("{0};{1}", size.Width, size.Height);
             }
            return String.Empty;
        }

        public static String ConvertSizeFToString(SizeF size)
        {
            if (!size.IsEmpty)
            {
                // The numbers are formatted in the current culture, so the decimal separator
                // matches what ConvertStringToSizeF expects under the same culture.
                return String.Format("{0};{1}", size.Width, size.Height);
            }
            return String.Empty;
        }

        public static Size ConvertStringToSize(String value)
        {
            if (String.IsNullOrEmpty(value)) return Size.Empty;
            String[] parts = value.Split(';');
            // Text that does not split into exactly two parts gives an empty size. Non-numeric
            // parts make Convert throw.
            if (parts.Length != 2) return Size.Empty;
            return new Size(Convert.ToInt32(parts[0]), Convert.ToInt32(parts[1]));
        }

        public static SizeF ConvertStringToSizeF(String value)
        {
            if (String.IsNullOrEmpty(value)) return SizeF.Empty;
            String[] parts = value.Split(';');
            if (parts.Length != 2) return SizeF.Empty;
            // Parts are read as Single in the current culture. A wrong part count gives
            // SizeF.Empty.
            return new SizeF(Convert.ToSingle(parts[0]), Convert.ToSingle(parts[1]));
        }
        
        public static Array GetEnumValues(Type enumType)
        {
            Guard.ArgumentNull(enumType, "enumType");
            Guard.ArgumentIsEnum(enumType, "enumType");
            // Each public static field of an enum is one of its members. The values are placed
            // into an array typed as the enum.
            FieldInfo[] fields = enumType.GetFields(BindingFlags.Static | BindingFlags.Public);
            Array values = Array.CreateInstance(enumType, fields.Length);
            for (int index = 0; index < values.Length; index++)
            {
                Object value = Enum.ToObject(enumType, fields[index].GetValue(null));
                values.SetValue(value, index);
            }
            return values;
        }

        public static String GetEnumName(Type enumType, Object value)
        {
            Guard.ArgumentNull(enumType, "enumType");
            Guard.ArgumentIsEnum(enumType, "enumType");
            // Enum.GetName gives null for a value that matches no named member.
            return Enum.GetName(enumType, value);
        }

        public static String GetEnumFriendlyName(Type enumType, Object enumValue)
        {
            String memberName = GetEnumName(enumType, enumValue);
            // Looks up the resource enum-name, underscore, member-name in the enum's assembly,
            // such as Color_Red for member Red. It falls back to the plain member name when no
            // resource is found.
            return ResourceManager.GetStringResource(enumType.Assembly, enumType.Name + "_" + memberName) ?? memberName;
        }

        public static Array GetEnumFlags(Type enumType, Object enumValue)
        {
            ArrayList list = new ArrayList();
            Array values = GetEnumValues(enumType);
            if (values != null)
            {
                for (int i = 0; i < values.Length; i++)
                {
                    Int32 value = Convert.ToInt32(values.GetValue(i));
                    Boolean isPower;
                    // Keeps only single-bit members. For 8, the log ratio is 3.0, a whole number,
                    // so 8 is kept. For 6, it is about 2.585, so 6 is dropped. Composite members
                    // are therefore never listed. A zero member passes this test but never matches
                    // the AND below.
                    if ((value == 0) || (value == 1))
                    {
                        isPower = true;
                    }
                    else
                    {
                        Double power = Math.Log10(value) / Math.Log10(2);
                        isPower = ((Decimal)power) - Convert.ToInt32(power) == Decimal.Zero;
                    }
                    if (isPower)
                    {
                        if ((Convert.ToInt32(enumValue) & value) != 0) list.Add(values.GetValue(i));
                    }
                }
            }
            return list.ToArray(enumType);
        }
      

        public static String GetValuesList<T>(params T[] values)
        {
            // The cast keeps the call on the (T[], object) overload; a bare null would bind to
            // this method again, with the array as one element.
            return GetValuesList(values, (Object)null);
        }

        public static String GetValuesList<T>(this T[] values, Object emptyValue = null)
        {
            if ((values == null) || (values.Length == 0))
            {
                // A null or empty array gives the empty-value text, or an empty string when that
                // is null.
                return emptyValue?.ToString() ?? String.Empty;
            }
            String[] texts = new String[values.Length];
            for (int i = 0; i < values.Length; i++)
            {
                String text = Convert.ToString(values[i]);
                if (typeof(T).IsEnum)
                {
                    // Enum elements are written as their underlying numbers. The values 1, 2, 3
                    // produce "1, 2, 3" for ints, and the same for enum members with those values.
                    text = Convert.ToString(ConvertValue(values[i], Enum.GetUnderlyingType(typeof(T))));
				}
                texts[i] = text;
			}
            return String.Join(", ", texts);
        }

        public static String GetValuesList(Type enumType, Object enumValue)
        {
            // Enums without the Flags attribute show a single friendly name.
            if (!enumType.IsDefined(typeof(FlagsAttribute), false))
            {
                return GetEnumFriendlyName(enumType, enumValue);
            }
		    Array flags = GetEnumFlags(enumType, enumValue);
            const String FLAGS_DELIMITER = ", ";
            System.Text.StringBuilder result = new System.Text.StringBuilder();
            if (flags != null)
            {
                for (int i = 0; i < flags.Length; i++)
                {
                    result.Append(GetEnumFriendlyName(enumType, flags.GetValue(i)));
                    result.Append(FLAGS_DELIMITER);
                }
            }
            // Strips the trailing delimiter. Example: Read=1, Write=2, value 3 gives "Read,
            // Write". A value of 0 sets no single-bit flag and gives an empty string.
            if (result.Length > FLAGS_DELIMITER.Length)
            {
                return result.ToString(0, result.Length - FLAGS_DELIMITER.Length);
            }
            return String.Empty;
        }

        #endregion

		#region IValueComponent registry

		/// <summary>
		/// Matches the Parse(string, NumberStyles, IFormatProvider) overloads of the built-in
		/// numeric types, so their method groups can be passed to ParseNumber.
		/// </summary>
		private delegate T ParseDelegate<T>(String s, NumberStyles style, IFormatProvider provider);

		/// <summary>
		/// Maps a value-component type to the value type that ConvertValue converts into for it.
		/// RegisterValueComponent fills it.
		/// </summary>
		private static readonly Dictionary<Type, Type> _valueComponentRegistrations = new Dictionary<Type, Type>();

		#endregion
    }
}
