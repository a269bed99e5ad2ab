/*
 * Base presenters for dashboard views. BindData asks the view to set up its data binding. The
 * chart variant then casts the view to IChartDashboardView and passes it the chart that the
 * subclass builds in GetChartConfiguration. PrepareData is an empty hook, and views and services
 * come from shared resolvers.
 */
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.ComponentModel.IoC;
using Fenrovo.CompactFramework.UI.Charting;

namespace Fenrovo.CompactFramework.Presentation
{
	public class DashboardViewPresenter : BasePresenter<IDashboardView>, IDashboardViewPresenter
	{
		public virtual void PrepareData()
		{ 
		}

		public virtual void BindData()
		{
			View.SetDataBinding();
		}

		protected TView GetView<TView>() where TView : IPresentationView
		{
			return PresentationViewResolver.Default.GetView<TView>();
		}

		/// <summary>
		/// Gets a service from the global <see cref="DependencyProvider"/>.
		/// </summary>
		/// <typeparam name="TService">The type of the service to retrieve.</typeparam>
		/// <returns>The service.</returns>
		protected TService GetService<TService>()
		{
			return DependencyProvider.GetDependency<TService>();
		}
	}

	public abstract class ChartDashboardViewPresenter : DashboardViewPresenter
	{
		protected abstract Chart GetChartConfiguration();

		public override void BindData()
		{
			// The data binding is set up before the chart is handed to the view.
			base.BindData();
			((IChartDashboardView)View).SetChart(GetChartConfiguration());
		}
	}
}
