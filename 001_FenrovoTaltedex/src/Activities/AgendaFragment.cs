/*
 * Shows the agenda inside the base operation layout. It restores the visit that AgendaActivity
 * serialized into its arguments, supplies an AgendaConfigurator for the details list, and makes
 * that list display-only with dividers between rows.
 */
using System;
using System.Text;
using Android.Views;
using Android.Content;
using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.Presentation;
using Android.OS;
using Android.Widget;
using Android.Graphics;
using Fenrovo.Taltedex.Business.Model.Activities;
using Fenrovo.Taltedex.Operations;
using Fenrovo.Taltedex.Presenters;
using Fenrovo.CompactFramework.Serialization;
using Fenrovo.CompactFramework.UI.Controls;
using Fenrovo.Taltedex.Presenters.Activities;

namespace Fenrovo.Taltedex.Activities
{
    public class AgendaFragment : BaseOperationFragment<AgendaPresenter>, IAgendaView
    {
        #region Constants

        /// <summary>
        /// Bundle key shared with AgendaActivity, which writes the JSON form of the visit under it;
        /// renaming it changes both ends.
        /// </summary>
        internal const String CurrentVisitKey = "CurrentVisit";

        #endregion
        #region Properties

        public Visit CurrentVisit { get; set; }

        protected override Int32 HeaderLayoutId => Resource.Layout.BaseOperationHeaderLayout;
        protected override Int32 DetailsLayoutId => Resource.Layout.BaseOperationDetailsLayout;

        #endregion
        #region Methods

        protected override void InitializeFromArguments(Bundle args)
        {
            base.InitializeFromArguments(args);
            // The base arguments are read first, and then the visit is rebuilt from the JSON
            // string that AgendaActivity stored.
            CurrentVisit = JsonHelper.DeserializeObject<Visit>(args.GetString(CurrentVisitKey));
        }

        protected override ITabularDataControlConfigurator ProvideDetailsListConfigurator()
        {
            // The configurator is given this fragment, so it works against this view's state.
            return new AgendaConfigurator(this);
        }

        protected override void InitializeDetailsLayoutWidgets()
        {
            base.InitializeDetailsLayoutWidgets();
            // Rows here cannot be selected; the list only displays agenda entries.
            DetailsListView.SelectionMode = SelectionMode.None;
            DetailsListView.HasDividers = true;
        }

        #endregion
    }
}
