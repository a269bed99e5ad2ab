using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;

using Fenrovo.CompactFramework.Serialization;
using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.UI.Controls;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Expressions;
using Fenrovo.Taltedex.Common;
using Fenrovo.Taltedex.Presenters.Expressions;

namespace Fenrovo.Taltedex.Expressions
{
    /// <summary>
    /// Expression view proxy
    /// </summary>
    public class ExpressionViewProxy : ListViewProxy, IExpressionView
    {
        #region constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public ExpressionViewProxy() : base(typeof(ExpressionActivity))
        {
        }

        #endregion

        #region properties

        /// <summary>
        /// Expression
        /// </summary>
        public ExpressionInfo CurrentExpression { get; set; }

        #endregion

        #region constants

        /// <summary>
        /// Current expression constant
        /// </summary>
        internal const string CurrentExpressionKey = nameof(CurrentExpression);

        #endregion
    }
}
