using System.Collections.Generic;
using System.Linq;
using SkiaSharp;

namespace Fenrovo.CompactFramework.UI.Charting {

    /// <summary>
    /// One value of a chart, with the texts and colour it is drawn with.
    /// </summary>
    public class Entry {

        public Entry(float value) {
            Value = value;
            Color = SKColors.Black;
        }

        public float Value { get; private set; }

        /// <summary>
        /// The text under the value, such as a day.
        /// </summary>
        public string Label { get; set; }

        /// <summary>
        /// The value as text, shown next to it.
        /// </summary>
        public string ValueLabel { get; set; }

        /// <summary>
        /// The text of the value in the legend.
        /// </summary>
        public string LegendLabel { get; set; }

        public SKColor Color { get; set; }
    }

    /// <summary>
    /// What a dashboard card draws: the entries and the kind of chart (see Layouts).
    /// </summary>
    public abstract class Chart {

        private IEnumerable<Entry> _entries = Enumerable.Empty<Entry>();

        public IEnumerable<Entry> Entries {
            get { return _entries; }
            set { _entries = value ?? Enumerable.Empty<Entry>(); }
        }

        /// <summary>
        /// The smallest value the scale shows: the lowest entry, or 0 when all are positive.
        /// </summary>
        public float MinValue {
            get { return _entries.Any() ? System.Math.Min(0f, _entries.Min(e => e.Value)) : 0f; }
        }

        /// <summary>
        /// The largest value the scale shows: the highest entry, or 0 when all are negative.
        /// </summary>
        public float MaxValue {
            get { return _entries.Any() ? System.Math.Max(0f, _entries.Max(e => e.Value)) : 0f; }
        }

        public float LabelTextSize { get; set; } = 16f;

        public float Margin { get; set; } = 20f;
    }
}
