namespace Fenrovo.CompactFramework.UI.Charting.Layouts {

    /// <summary>
    /// Values as points, with the area under them shaded.
    /// </summary>
    public class PointChart : Chart {

        public PointMode PointMode { get; set; } = PointMode.Circle;

        public float PointSize { get; set; } = 14f;

        /// <summary>
        /// Opacity of the shaded area, 0 (none) to 255.
        /// </summary>
        public byte PointAreaAlpha { get; set; } = 100;
    }

    /// <summary>
    /// Values joined by a line.
    /// </summary>
    public class LineChart : PointChart {

        public LineChart() {
            PointAreaAlpha = 0;
        }

        public LineMode LineMode { get; set; } = LineMode.Spline;

        public float LineSize { get; set; } = 3f;
    }

    /// <summary>
    /// Values as bars; the value labels can be written upright or across.
    /// </summary>
    public class BarChart : Chart {

        public bool VerticalValueLabel { get; set; } = true;

        public byte BarAreaAlpha { get; set; } = 32;
    }

    /// <summary>
    /// Values as slices of a ring; HoleRadius is the inner radius as a share of the outer one.
    /// </summary>
    public class DonutChart : Chart {

        public float HoleRadius { get; set; } = 0.5f;
    }
}
