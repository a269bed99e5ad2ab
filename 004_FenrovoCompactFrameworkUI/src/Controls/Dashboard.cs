/*
 * Lays out dashboard cards in horizontal rows of ColumnsCount inside a vertical layout. Each added
 * card is inflated from its LayoutId into the current row. A DashboardView card gets its card, the
 * container and the container's presenter, and the card's data is then bound. Rebind rebuilds
 * every row from Cards, and Refresh only binds data again. Taps call the container's navigation
 * with the card's name.
 */
using System;

using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;

using Fenrovo.CompactFramework.Presentation;

namespace Fenrovo.CompactFramework.UI.Controls
{
    /// <summary>
    /// Grid of dashboard cards, ColumnsCount cards a row. Each card's layout is inflated when the
    /// card is added; a DashboardView gets its card, its container and the item presenter that the
    /// container supplies, which binds its data. Tapping a card asks the container to navigate.
    /// </summary>
    public class Dashboard : LinearLayout
    {
        /// <summary>
        /// May be null: cards then get no presenter and taps do nothing.
        /// </summary>
        private IDashboardContainer _container;
        /// <summary>
        /// The row that receives the next card, or null when a new row must start.
        /// </summary>
        private LinearLayout _currentRow;
        private int _cardsInRow;

        protected Dashboard(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public Dashboard(Context context)
            : this(context, null)
        {
        }

        public Dashboard(Context context, IAttributeSet attrs)
            : this(context, attrs, 0)
        {
        }

        public Dashboard(Context context, IAttributeSet attrs, int defStyle)
            : base(context, attrs, defStyle)
        {
            Orientation = Orientation.Vertical;
            Cards = new DashboardCardCollection(this);
        }

        public DashboardCardCollection Cards { get; }

        public byte ColumnsCount { get; set; } = 1;

        public void SetContainer(IDashboardContainer container)
        {
            // Cards already added keep the old container and presenter until Rebind; the tap
            // handlers read this field when tapped.
            _container = container;
        }

        /// <summary>
        /// Builds the card views again from the Cards collection.
        /// </summary>
        public void Rebind()
        {
            // Rebind is the way to apply a changed ColumnsCount or container to existing cards.
            ClearCardViews();
            foreach (var card in Cards)
                AddCardView(card);
        }

        /// <summary>
        /// Binds the data of every card again.
        /// </summary>
        public void Refresh()
        {
            foreach (var card in Cards)
                BindCard(card);
        }

        internal void OnCardAdded(DashboardCard card)
        {
            AddCardView(card);
        }

        internal void OnCardsCleared()
        {
            ClearCardViews();
        }

        private void ClearCardViews()
        {
            RemoveAllViews();
            _currentRow = null;
            _cardsInRow = 0;
        }

        private void AddCardView(DashboardCard card)
        {
            // With ColumnsCount 2, the third card starts a new row; Math.Max treats 0 as 1.
            if (_currentRow == null || _cardsInRow >= Math.Max((int)ColumnsCount, 1))
            {
                _currentRow = new LinearLayout(Context) { Orientation = Orientation.Horizontal };
                AddView(_currentRow, new LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent));
                _cardsInRow = 0;
            }

            // The row is passed so the layout's parameters resolve, but attachToRoot is false
            // because the view is added explicitly below.
            var view = LayoutInflater.From(Context).Inflate(card.LayoutId, _currentRow, false);
            card.View = view;
            // Zero width with weight 1 shares the row among its cards, so a lone card in the last
            // row takes the full width.
            _currentRow.AddView(view, new LayoutParams(0, ViewGroup.LayoutParams.WrapContent, 1f));
            _cardsInRow++;

            if (view is DashboardView dashboardView)
            {
                dashboardView.DashboardCard = card;
                dashboardView.Container = _container;
                // The presenter and view point to each other so the presenter can bind into this
                // view.
                var presenter = _container?.GetDashboardItemPresenter(card.DashboardItem);
                if (presenter != null)
                {
                    presenter.View = dashboardView;
                    dashboardView.Presenter = presenter;
                }
            }
            view.Click += async (sender, e) =>
            {
                if (_container != null)
                    await _container.HandleDashboardItemNavigationAsync(card.Name);
            };
            // Starting visibility comes from the card's DashboardItem.
            view.SetVisible(card.DashboardItem.Visible);
            BindCard(card);
        }

        private static void BindCard(DashboardCard card)
        {
            if (card.View is DashboardView dashboardView)
            {
                // A view with a presenter is bound by that presenter; otherwise the view binds its
                // own data.
                if (dashboardView.Presenter is IDashboardViewPresenter presenter)
                    presenter.BindData();
                else
                    dashboardView.SetDataBinding();
            }
        }
    }
}
