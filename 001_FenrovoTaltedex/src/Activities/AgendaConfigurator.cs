/*
 * Drives the agenda's tabular list by supplying one row layout, building each row holder with the
 * agenda view's presenter, and reporting the view's search bar text as the search text. The view
 * is reached only through a weak reference, so once it has been collected both the search text and
 * the row holder come back null.
 */
using System;
using System.Collections.Generic;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.UI.Controls;
using Fenrovo.Taltedex.Presenters.Activities;

namespace Fenrovo.Taltedex.Activities
{
    internal class AgendaConfigurator : TabularDataControlConfigurator
    {
        /// <summary>
        /// Weak, so this configurator alone does not keep the view reachable; every use must go
        /// through TryGetTarget.
        /// </summary>
        private readonly WeakReference<IAgendaView> _agendaWeakRef;


        public AgendaConfigurator(IAgendaView agendaView)
        {
            _agendaWeakRef = new WeakReference<IAgendaView>(agendaView);
        }


        #region TabularDataControlConfigurator members

        public override string SearchText
        {
            get
            {
                if (_agendaWeakRef.TryGetTarget(out var agendaView))
                {
                    return agendaView.SearchBarText;
                }

                return null;
            }
        }

        protected override IList<TabularDataRowInfo> ProvideListRowsInfo()
            => new[]
            {
                new TabularDataRowInfo(Resource.Layout.agenda_list_row_item, typeof(AgendaRowItemHolder), null)
            };

        public override TabularDataRowViewHolder CreateRowViewHolder(TabularDataRowInfo rowInfo, Android.Views.View rowView)
        {
            // The presenter is cast with as, so the holder receives null when the view's presenter
            // is not an AgendaPresenter.
            if (_agendaWeakRef.TryGetTarget(out var agendaView))
                return new AgendaRowItemHolder(rowView,
                ((IView)agendaView).Presenter as AgendaPresenter);


            return null;
        }

        #endregion
    }
}
