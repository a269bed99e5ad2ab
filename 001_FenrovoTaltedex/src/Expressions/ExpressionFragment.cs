/*
 * Shows the elements of one expression as a list, restoring that expression from the JSON text
 * ExpressionActivity placed in the fragment arguments. There is a single row type. Each row holder
 * is built with the expression's Type and the presenter's ElementColorResolver, so
 * InitializeFromArguments has to set CurrentExpression before any row holder is created.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Views;
using Android.Widget;
using Android.Support.Design.Widget;
using Android.Support.V4.Widget;
using Android.Support.V7.Widget;

using Fenrovo.CompactFramework.Serialization;
using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.UI.Controls;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Expressions;
using Fenrovo.Taltedex.Common;
using Fenrovo.Taltedex.Presenters.Expressions;

namespace Fenrovo.Taltedex.Expressions
{
    /// <summary>
    /// Expression fragment
    /// </summary>
    public class ExpressionFragment : ListFragment<ExpressionPresenter>, IExpressionView
    {
        #region methods

        /// <summary>
        /// Initialize from arguments
        /// </summary>
        /// <param name="args">Arguments</param>
        protected override void InitializeFromArguments(Bundle args)
        {
            // Reads the key ExpressionActivity wrote; the value is the text produced there by
            // JsonHelper.SerializeObject, so both sides must keep the same type and key.
            CurrentExpression = JsonHelper.DeserializeObject<ExpressionInfo>(args.GetString(ExpressionViewProxy.CurrentExpressionKey));
        }

        /// <summary>
        /// Create row info
        /// </summary>
        /// <returns>Row info</returns>
        protected override IList<TabularDataRowInfo> ProvideListRowsInfo()
        {
            // One row layout and holder type. The holder itself is built in CreateRowViewHolder
            // because its constructor needs the expression type and the color resolver besides the
            // row view.
            return new TabularDataRowInfo[]
            {
                new TabularDataRowInfo(Resource.Layout.ExpressionElementRowItem, typeof(ExpressionElementRowItemHolder))
            };
        }

        /// <summary>
        /// Create row view holder
        /// </summary>
        /// <param name="rowInfo">Row info</param>
        /// <param name="rowView">Row view</param>
        /// <returns>Row view holder</returns>
        public override TabularDataRowViewHolder CreateRowViewHolder(TabularDataRowInfo rowInfo, View rowView)
        {
            // CurrentExpression.Type is read on every holder creation, so a null CurrentExpression
            // at this point throws NullReferenceException.
            return new ExpressionElementRowItemHolder(rowView, CurrentExpression.Type, Presenter.ElementColorResolver);
        }

        #endregion

        #region properties

        /// <summary>
        /// Expression
        /// </summary>
        public ExpressionInfo CurrentExpression { get; set; }

        #endregion
    }
}
