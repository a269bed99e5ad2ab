/*
 * List view contract bound to one read-write ExpressionInfo as the current expression.
 */
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Business.Model.Expressions;

namespace Fenrovo.Taltedex.Presenters.Expressions
{
    public interface IExpressionView : IListView
    {
        ExpressionInfo CurrentExpression { get; set; }
    }
}
