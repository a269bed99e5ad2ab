/*
 * Extends the expression view with one read-write flag, ExcludeAchievedCustomers.
 */
using Fenrovo.Taltedex.Presenters.Expressions;

namespace Fenrovo.Taltedex.Presenters.Targets
{
	public interface ITargetCustomerExpressionView : IExpressionView
	{
		bool ExcludeAchievedCustomers { get; set; }
	}
}
