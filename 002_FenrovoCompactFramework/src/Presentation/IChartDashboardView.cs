/*
 * A dashboard view that also takes a chart to show through SetChart.
 */
using Fenrovo.CompactFramework.UI.Charting;

namespace Fenrovo.CompactFramework.Presentation {
    public interface IChartDashboardView : IDashboardView {

        void SetChart(Chart chart);

    }

}
