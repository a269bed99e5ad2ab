/*
 * A value type holding a start and end moment plus a kind (date, date-time or time) that controls
 * how the ends are normalized. The constructors, setters and SetDates pass through the same two
 * normalizers, so a Date period always runs from midnight to 23:59:59 of its days. The property
 * setters also keep start no later than end. Predefined instances reject property changes. The
 * struct orders periods by duration, and equality looks at both ends. It serializes to XML and
 * JSON, and TypeHelper.ConvertValue uses FromXml to rebuild periods from XML text.
 */
#region Using Directives

using System;
using System.Globalization;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

using Newtonsoft.Json;

using Fenrovo.CompactFramework.Serialization;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.CompactFramework.Utils.Extensions;

#endregion

namespace Fenrovo.CompactFramework.Utils
{
    #region TimePeriod

    [Serializable]
    public struct TimePeriod: IEquatable<TimePeriod>, IComparable<TimePeriod>, IComparable, IConvertible, System.Xml.Serialization.IXmlSerializable, IJsonSerializable
    {
        #region Static members

        /// <summary>
        /// Both ends are DateTime.MinValue, which is also what default(TimePeriod) holds, so an
        /// uninitialized period reports IsUndefined.
        /// </summary>
        public static readonly TimePeriod	Undefined = new TimePeriod(DateTime.MinValue, DateTime.MinValue, TimePeriodKind.DateTime, true);

        /// <summary>
        /// DateTime.Now is read once, when the type is initialized, so this spans midnight to
        /// 23:59:59 of that day rather than the current day.
        /// </summary>
        public static readonly TimePeriod	Today = new TimePeriod(DateTime.Now, DateTime.Now, TimePeriodKind.Date, true);

        #endregion

        #region Ctor

        /// <summary>
        /// Uses the DateTime kind, so both ends keep their time of day unchanged.
        /// </summary>
        public TimePeriod(DateTime start, DateTime end) : this(start, end, TimePeriodKind.DateTime)
        {}

        /// <summary>
        /// Copies the ends and the kind but not the predefined flag, so a copy of Today or
        /// Undefined can be changed.
        /// </summary>
        public TimePeriod(TimePeriod period) : this(period.Start, period.End, period.Kind)
        {}

        public TimePeriod(TimePeriod period, TimePeriodKind kind) : this(period.Start, period.End, kind)
        {}

        public TimePeriod(DateTime start, DateTime end, TimePeriodKind kind) : this(start, end, kind, false)
        {}

        /// <summary>
        /// Every public constructor ends up here. The ends are normalized for the kind, but unlike
        /// the setters, a start later than the end is stored as given.
        /// </summary>
        private TimePeriod(DateTime start, DateTime end, TimePeriodKind kind, bool isPredefined)
        {
            this._start = PrepareStartDate(start, kind);
            this._end = PrepareEndDate(end, kind);
            this._kind = kind;
            this._isPredefined = isPredefined;
        }

        #endregion

        #region Properties

        public DateTime Start
        {
            get { return this._start; }
            set
            {
                // Today and Undefined are shared values, so changing them through a setter is
                // refused.
                if (this._isPredefined)
                {
                    throw new BugCheckException("Cannot change property for predefined time period.");
                }
                this._start = PrepareStartDate(value, this.Kind);
                // When the new start passes the end, the end is moved up through its own setter.
                // Example: with the Date kind and an end on day X, setting a start on day X+2
                // gives a start at X+2 00:00, then the end becomes X+2 23:59:59. This does not
                // recurse further, because the normalized end is never earlier than the start.
                if (this._start.CompareTo(this._end) > 0)
                {
                    this.End = this._start;
                }
            }
        }

        public DateTime End
        {
            get { return this._end; }
            set
            {
                if (this._isPredefined)
                {
                    throw new BugCheckException("Cannot change property for predefined time period.");
                }
                this._end = PrepareEndDate(value, this.Kind);
                // The mirror case moves the start back to the new end. With the Date kind, the
                // start lands on midnight of the end's day, which keeps start no later than end.
                if (this._start.CompareTo(this._end) > 0)
                {
                    this.Start = this._end;
                }
            }
        }

        public TimePeriodKind Kind
        {
            get { return this._kind; }
            set
            {
                if (this._isPredefined)
                {
                    throw new BugCheckException("Cannot change property for predefined time period.");
                }
                // Both stored ends are normalized again for the new kind. Switching to Date drops
                // the times, and switching back to DateTime does not restore them: the ends keep
                // 00:00 and 23:59:59.
                if (this._kind != value)
                {
                    this._kind = value;
                    this._start = PrepareStartDate(this._start, this._kind);
                    this._end = PrepareEndDate(this._end, this._kind);
                }
            }
        }

        public TimeSpan Duration
        {
            get { return this.End.Subtract(this.Start); }
        }

        public UInt64 TotalSeconds
        {
            // The absolute value turns a negative duration, possible when a constructor received a
            // start after the end, into a positive count. Convert rounds to the nearest whole
            // second. A one-day Date period gives 86399.
            get { return Convert.ToUInt64(Math.Abs(this.Duration.TotalSeconds)); }
        }

        public Boolean IsUndefined
        {
            get
            {
                // Only the calendar dates are compared, so any period whose both ends fall on the
                // first day of DateTime counts as undefined, whatever its times.
                return ((this.Start.Date == DateTime.MinValue) && (this.End.Date == DateTime.MinValue));
            }
        }

        #endregion

        #region Methods

        private static DateTime PrepareStartDate(DateTime dateTime, TimePeriodKind kind)
        {
            if (kind != TimePeriodKind.Date) return dateTime;
            return dateTime.Date;
        }

        private static DateTime PrepareEndDate(DateTime dateTime, TimePeriodKind kind)
        {
            if (kind != TimePeriodKind.Date) return dateTime;
            // A Date end is set to 23:59:59 with zero milliseconds, so a moment in the last second
            // of the day, such as 23:59:59.5, lies after it.
            return dateTime.Date.Add(new TimeSpan(0, 23, 59, 59, 0));
        }


        /// <summary>
        /// Writes the fields directly rather than through the setters. There is no predefined check
        /// here, and an inverted range is resolved by moving the start to the end.
        /// </summary>
        public void SetDates(DateTime start, DateTime end)
        {
            this._start = PrepareStartDate(start, this.Kind);
            this._end = PrepareEndDate(end, this.Kind);
            if (this._start.CompareTo(this._end) > 0)
            {
                this._start = this._end;
            }
        }

        #endregion

        #region Operations

        public bool Contains(DateTime date)
        {
            // Both bounds are inclusive, and an undefined period contains no moment.
            return ((!this.IsUndefined) && (this.Start.CompareTo(date) <= 0) && (this.End.CompareTo(date) >= 0));
        }

        public bool IsContainedBy(DateTime start, DateTime end)
        {
            // True when this period lies inside the given range, with both bounds inclusive.
            return ((!this.IsUndefined) && (this.Start.CompareTo(start) >= 0) && (this.End.CompareTo(end) <= 0));
        }

        #endregion

        #region Object overrides

        public override bool Equals(Object obj)
        {
            // Any non-TimePeriod argument, null included, gives false. Otherwise the typed Equals
            // decides.
            if (!(obj is TimePeriod) || (!this.Equals((TimePeriod)obj))) return false;
            return true;
        }

        public override int GetHashCode()
        {
            return HashHelper.GetHashCode(this.Start, this.End, this.Kind);
        }

        public override string ToString()
        {
            // For any kind value not listed in the switch, shortFormat stays null, and
            // DateTime.ToString(null) uses the general format.
            if (this.IsUndefined)
            {
                return String.Empty;
            }
            string shortFormat = null;
            switch (this.Kind)
            {
                case TimePeriodKind.Date:
                    shortFormat = DateTimeFormatInfo.CurrentInfo.ShortDatePattern;
                    break;
                case TimePeriodKind.DateTime:
                    shortFormat = DateTimeFormatInfo.CurrentInfo.ShortDatePattern + " " + DateTimeFormatInfo.CurrentInfo.ShortTimePattern;
                    break;
                case TimePeriodKind.Time:
                    shortFormat = DateTimeFormatInfo.CurrentInfo.ShortTimePattern;
                    break;
            }
            string start = this.Start.ToString(shortFormat);
            string end = this.End.ToString(shortFormat);
            // When both ends print the same, only one is shown. A one-day Date period prints as a
            // single date, and a Time period whose ends differ only in seconds prints as a single
            // time.
            if (string.Compare(start, end, StringComparison.CurrentCulture) != 0)
            {
                return start + " - " + end;
            }
            return start;
        }

        #endregion

        #region Implement IEquatable

        public bool Equals(TimePeriod other)
        {
            // Two undefined periods are equal even when their stored times differ.
            if (this.IsUndefined && other.IsUndefined) return true;
            bool result = ((this.Start.CompareTo(other.Start) == 0) && (this.End.CompareTo(other.End) == 0));
            // The kind is compared only when neither side is predefined. So Undefined, whose kind
            // is DateTime, equals a user period of another kind on the same ends.
            if (result && (!this._isPredefined) && (!other._isPredefined))
                result = this.Kind == other.Kind;
            return result;
        }

        #endregion

        #region Implement IComparable<TimePeriod>

        public int CompareTo(TimePeriod other)
        {
            // Orders periods by length only. Two periods of the same duration at different times
            // compare as 0 even though Equals is false.
            return this.Duration.CompareTo(other.Duration);
        }

        #endregion

        #region Implement IComparable

        public int CompareTo(object obj)
        {
            // Any other object, null included, sorts before this period.
            if (!(obj is TimePeriod)) return -1;
            return this.CompareTo((TimePeriod)obj);
        }

        #endregion

        #region Operators

        public static bool operator == (TimePeriod left, TimePeriod right)
        {
            // Object.Equals boxes both values and reaches Equals(object), then the typed Equals,
            // so the undefined and predefined rules apply here too.
            return Object.Equals(left, right);
        }

        public static bool operator != (TimePeriod left, TimePeriod right)
        {
            return !Object.Equals(left, right);
        }

        #endregion

        #region Implement IConvertible

        /// <summary>
        /// Only the string and double conversions below are supported. Every other IConvertible
        /// conversion throws NotSupportedException.
        /// </summary>
        TypeCode IConvertible.GetTypeCode()
        {
            return TypeCode.Object;
        }

        bool IConvertible.ToBoolean(IFormatProvider provider)
        {
            throw new NotSupportedException();
        }

        char IConvertible.ToChar(IFormatProvider provider)
        {
            throw new NotSupportedException();
        }

        sbyte IConvertible.ToSByte(IFormatProvider provider)
        {
            throw new NotSupportedException();
        }

        byte IConvertible.ToByte(IFormatProvider provider)
        {
            throw new NotSupportedException();
        }

        short IConvertible.ToInt16(IFormatProvider provider)
        {
            throw new NotSupportedException();
        }

        ushort IConvertible.ToUInt16(IFormatProvider provider)
        {
            throw new NotSupportedException();
        }

        int IConvertible.ToInt32(IFormatProvider provider)
        {
            throw new NotSupportedException();
        }

        uint IConvertible.ToUInt32(IFormatProvider provider)
        {
            throw new NotSupportedException();
        }

        long IConvertible.ToInt64(IFormatProvider provider)
        {
            throw new NotSupportedException();
        }

        ulong IConvertible.ToUInt64(IFormatProvider provider)
        {
            throw new NotSupportedException();
        }

        float IConvertible.ToSingle(IFormatProvider provider)
        {
            throw new NotSupportedException();
        }

        double IConvertible.ToDouble(IFormatProvider provider)
        {
            // Returns the duration in ticks of 100 nanoseconds, so one hour gives 36,000,000,000.
            return this.Duration.Ticks;
        }

        decimal IConvertible.ToDecimal(IFormatProvider provider)
        {
            throw new NotSupportedException();
        }

        DateTime IConvertible.ToDateTime(IFormatProvider provider)
        {
            throw new NotSupportedException();
        }

        string IConvertible.ToString(IFormatProvider provider)
        {
            // Uses the same culture-dependent short form as ToString().
            return ToString();
        }

        object IConvertible.ToType(Type conversionType, IFormatProvider provider)
        {
            throw new NotSupportedException();
        }

        #endregion

        #region Implement IXmlSerializable

        public void WriteXml(XmlWriter writer)
        {
            // The fixed pattern with seven fraction digits and the invariant culture keeps the
            // full tick precision, whatever the current culture. The predefined flag is not
            // written.
            writer.WriteElementString("Start", this._start.ToString("yyyy'-'MM'-'dd'T'HH':'mm':'ss'.'fffffff", CultureInfo.InvariantCulture));
            writer.WriteElementString("End", this._end.ToString("yyyy'-'MM'-'dd'T'HH':'mm':'ss'.'fffffff", CultureInfo.InvariantCulture));
            writer.WriteElementString("Kind", this._kind.ToString());
        }

        public void ReadXml(XmlReader reader)
        {
            // Consumes the wrapper element. The children must come in the order WriteXml writes
            // them: Start, End, Kind.
            reader.ReadStartElement();
            string start = reader.ReadElementString("Start");
            string end = reader.ReadElementString("End");
            // The values are stored as written, without normalizing or reordering the ends.
            this._start = Convert.ToDateTime(start, CultureInfo.InvariantCulture);
            this._end = Convert.ToDateTime(end, CultureInfo.InvariantCulture);
            // ConvertValue parses the enum name ignoring case and returns null when it cannot, and
            // unboxing that null into the enum then throws.
            this._kind = (TimePeriodKind)TypeHelper.ConvertValue(reader.ReadElementString("Kind"), typeof(TimePeriodKind));
            reader.ReadEndElement();
        }

        public System.Xml.Schema.XmlSchema GetSchema()
        {
            // Returns no schema, the usual answer for IXmlSerializable types.
            return null;
        }

        #endregion

        #region Implement IJsonSerializable

        public void WriteJson(JsonTextWriter writer)
        {
            writer.WriteStartObject();
            // Unlike the XML form, the JSON form also carries the predefined flag.
            writer.WritePropertyValue("_start", this._start, default(DateTime));
            writer.WritePropertyValue("_end", this._end, default(DateTime));
            writer.WritePropertyValue("_kind", this._kind, TimePeriodKind.DateTime);
            writer.WritePropertyValue("_isPredefined", this._isPredefined, false);
            writer.WriteEndObject();
        }

        public void ReadJson(JsonTextReader reader)
        {
            const string START_PROPERTY = "_start";
            const string END_PROPERTY = "_end";
            const string KIND_PROPERTY = "_kind";
            const string ISPREDEFINED_PROPERTY = "_isPredefined";

            Boolean exitFlag = false;
            String propName = null;
            // Reads tokens until the first EndObject or the end of input. The opening StartObject
            // is skipped because no property name has been seen yet. Each value token is
            // dispatched by the last property name read. Unknown names are ignored, and fields are
            // set directly without normalization.
            while (!exitFlag && reader.Read())
            {
                if (reader.TokenType == JsonToken.PropertyName)
                {
                    propName = reader.Value.ToString();
                }
                else if (reader.TokenType == JsonToken.EndObject)
                {
                    exitFlag = true;
                }
                else if (propName != null)
                {
                    switch (propName)
                    {
                        case START_PROPERTY:
                            reader.ReadPropertyValue(ref this._start);
                            break;
                        case END_PROPERTY:
                            reader.ReadPropertyValue(ref this._end);
                            break;
                        case KIND_PROPERTY:
                            reader.ReadPropertyValue(ref this._kind);
                            break;
                        case ISPREDEFINED_PROPERTY:
                            reader.ReadPropertyValue(ref this._isPredefined);
                            break;
                    }
                }
            }
        }

        #endregion

        #region Xml serialization

        public static string ToXml(TimePeriod period)
        {
            // XmlSerializer calls WriteXml inside a TimePeriod root element. The output is
            // indented and has no XML declaration.
            XmlSerializer xmlSerializer = new XmlSerializer(typeof(TimePeriod));
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Encoding = new System.Text.UnicodeEncoding(false, false);
            settings.Indent = true;
            settings.OmitXmlDeclaration = true;
            using (StringWriter stringWriter = new StringWriter())
            {
                using (XmlWriter xmlWriter = XmlWriter.Create(stringWriter, settings))
                {
                    xmlSerializer.Serialize(xmlWriter, period);
                }
                return stringWriter.ToString();
            }
        }

        /// <summary>
        /// Parses text as ToXml produces it. Any failure from the serializer propagates to the
        /// caller.
        /// </summary>
        public static TimePeriod FromXml(string xml)
        {
            XmlSerializer xmlSerializer = new XmlSerializer(typeof(TimePeriod));
            using (StringReader stringReader = new StringReader(xml))
            {
                using (XmlReader xmlReader = XmlReader.Create(stringReader))
                {
                    return (TimePeriod)xmlSerializer.Deserialize(xmlReader);
                }
            }
        }

        #endregion

		#region Fields

		private DateTime			_start;
		private DateTime			_end;
		private TimePeriodKind		_kind;
		/// <summary>
		/// Set only by the private constructor or by ReadJson. When true, the property setters
		/// throw and Equals ignores the kind.
		/// </summary>
		private Boolean				_isPredefined;

		#endregion
	}

    #endregion
}
