/*
 * Shows the survey product list with a toolbar of five toggle buttons, each standing for one
 * SurveyProductFilters flag. The presenter calls ConfigureFiltersToolbar to choose which buttons
 * appear and to set the starting flags. User toggles then change the flag set and ask the
 * presenter to reload, taking the survey-data path when visit info arrived in the launch
 * arguments. RefreshToolbar pushes the flag set back onto the buttons, and a guard flag stops the
 * change handler from reacting to those updates.
 */
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using System;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Surveys;
using Fenrovo.Taltedex.Operations;
using Fenrovo.CompactFramework.UI;
using Fenrovo.Taltedex.Presenters.Surveys;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.Serialization;
using System.Text;
using Fenrovo.CompactFramework.UI.Controls;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.Taltedex.Presenters;

namespace Fenrovo.Taltedex.Surveys
{
    public class FillSurveysFragment : BaseOperationFragment<FillSurveysPresenter>, IFillSurveysView
    {
		private ToggleButton	_btnUsed;
		private ToggleButton	_btnRecommended;
		private ToggleButton	_btnFocus;
		private ToggleButton	_btnShowPacks;
		private ToggleButton    _btnOnlyERPPacks;

		internal const string SurveyVisitInfoKey = "SurveyVisitInfoKey";

		/// <summary>
		/// The active combination of filter flags. The presenter reads it through SurveyFilters,
		/// and only the toggle handler and ConfigureFiltersToolbar change it.
		/// </summary>
		private SurveyProductFilters _surveyFilters;

		/// <summary>
		/// The flags in force before the packagings toggle was switched on, restored when it is
		/// switched off.
		/// </summary>
		private SurveyProductFilters _surveyFiltersSaved;

		/// <summary>
		/// True while RefreshToolbar sets Checked on the buttons. CheckedChange also fires for
		/// those programmatic changes, so the handler returns early instead of filtering again.
		/// </summary>
		private bool _isToolbarRefreshing;    

		protected override int HeaderLayoutId => Resource.Layout.SurveyVisitHeader;

		protected override int DetailsLayoutId => Resource.Layout.SurveyProductDetails;

		protected override ITabularDataControlConfigurator ProvideDetailsListConfigurator()
		{
			// Rows are looked up through the list's own items, which lets the configurator pick a
			// row layout for each product.
			return new SurveyProductsListConfigurator(this, (rowIndex) => DetailsListView.GetItem(rowIndex) as SurveyProductRowItem);
		}

		protected override void InitializeFromArguments(Bundle args)
		{
			base.InitializeFromArguments(args);
			// Reads the JSON that FillSurveysActivity stored under the same "SurveyVisitInfo" key.
			SurveyVisitInfo = JsonHelper.DeserializeObject<SurveyVisitInfo>(args.GetString("SurveyVisitInfo"));
		}

		protected override void InitializeDetailsLayoutWidgets()
		{
			base.InitializeDetailsLayoutWidgets();
			DetailsListView.ConfigureCardsStyle();
			_btnUsed = DetailsLayout.FindViewById<ToggleButton>(Resource.Id.btnUsed);
			// Each button's Tag holds its flag as an int, so the shared handler can tell which
			// filter the button controls.
			_btnUsed.Tag = Convert.ToInt32(SurveyProductFilters.Completed);
			_btnUsed.CheckedChange += OnFilterButtonCheckedChange;
			_btnRecommended = DetailsLayout.FindViewById<ToggleButton>(Resource.Id.btnRecommended);
			_btnRecommended.Tag = Convert.ToInt32(SurveyProductFilters.Recommended);
			_btnRecommended.CheckedChange += OnFilterButtonCheckedChange;
			_btnFocus = DetailsLayout.FindViewById<ToggleButton>(Resource.Id.btnFocus);
			_btnFocus.Tag = Convert.ToInt32(SurveyProductFilters.Focus);
			_btnFocus.CheckedChange += OnFilterButtonCheckedChange;
			_btnShowPacks = DetailsLayout.FindViewById<ToggleButton>(Resource.Id.btnShowPacks);
			_btnShowPacks.Tag = Convert.ToInt32(SurveyProductFilters.Packagings);
			_btnShowPacks.CheckedChange += OnFilterButtonCheckedChange;
			_btnOnlyERPPacks = DetailsLayout.FindViewById<ToggleButton>(Resource.Id.btnOnlyERPPacks);
			_btnOnlyERPPacks.Tag = Convert.ToInt32(SurveyProductFilters.ERPPackagings);
			_btnOnlyERPPacks.CheckedChange += OnFilterButtonCheckedChange;
			// The Completed button is hidden when the screen fills a specific survey visit.
			_btnUsed.Visibility = (SurveyVisitInfo != null) ? ViewStates.Gone : ViewStates.Visible;
		}

        /// <summary>
        /// Each button is unhooked from the shared handler before it is disposed and nulled. The
        /// null checks cover views whose widgets were never initialized.
        /// </summary>
        public override void OnDestroyView()
        {
			if(_btnUsed!=null)
			{
				_btnUsed.CheckedChange -= OnFilterButtonCheckedChange;
				DisposeHelper.DisposeAndNullify(ref _btnUsed);
			}

			if(_btnRecommended != null)
			{
				_btnRecommended.CheckedChange -= OnFilterButtonCheckedChange;
				DisposeHelper.DisposeAndNullify(ref _btnRecommended);
			}

			if(_btnFocus != null)
			{
				_btnFocus.CheckedChange -= OnFilterButtonCheckedChange;
				DisposeHelper.DisposeAndNullify(ref _btnFocus);
			}

			if(_btnShowPacks != null)
			{
				_btnShowPacks.CheckedChange -= OnFilterButtonCheckedChange;
				DisposeHelper.DisposeAndNullify(ref _btnShowPacks);
			}

			if (_btnOnlyERPPacks != null)
			{
				_btnOnlyERPPacks.CheckedChange -= OnFilterButtonCheckedChange;
				DisposeHelper.DisposeAndNullify(ref _btnOnlyERPPacks);
			}

			base.OnDestroyView();
        }

		protected override System.Threading.Tasks.Task HandleTabSelectedAsync(View tabView)
		{
			return base.HandleTabSelectedAsync(tabView);
		}

		public SurveyProductFilters SurveyFilters
		{
			get { return _surveyFilters; }
		}

		private async void OnFilterButtonCheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
		{
			if (_isToolbarRefreshing)
				return;
			ToggleButton button = sender as ToggleButton;
			if(button!=null)
			{
				SurveyProductFilters filter = (SurveyProductFilters)Convert.ToInt32(button.Tag);
				// Packagings acts as an exclusive mode. Turning it on replaces the flags with
				// Packagings alone, so Recommended|Focus is saved and becomes Packagings. Turning
				// it off restores the saved flags minus Packagings. RefreshToolbar then makes the
				// other buttons match.
				if(button==_btnShowPacks)
				{
					if(button.Checked)
					{
						_surveyFiltersSaved = _surveyFilters;
						_surveyFilters = filter;
					}
					else
					{
						_surveyFilters = _surveyFiltersSaved;
						_surveyFilters = _surveyFilters & ~filter;
					}
					RefreshToolbar();
				}
				else
				{
					// The other buttons add or remove only their own flag. For example, checking
					// Focus while Recommended is set gives Recommended|Focus.
					if (button.Checked)
						_surveyFilters = _surveyFilters | filter;
					else
						_surveyFilters = _surveyFilters & ~filter;
				}
				// Waits for the toggle animation to finish before the presenter reloads the list.
				await UIHelper.AnimationDuration();
				// When visit info is present, the reload uses the survey-data path; otherwise it
				// uses the plain products path.
				if(SurveyVisitInfo!=null)
					await Presenter.HandleSurveyDataProductsFilterChangedAsync();
				else
					await Presenter.HandleProductsFilterChangedAsync();
			}
			
		}

		/// <summary>
		/// The presenter calls this to show only the buttons whose flag is in availableFilters, to
		/// lock the recommended button when asked, and to adopt currentFilters as the active set.
		/// The Completed button's visibility stays as it was set when the layout was built.
		/// </summary>
		public void ConfigureFiltersToolbar(SurveyProductFilters availableFilters, SurveyProductFilters currentFilters, bool isRecommendedFilterReadonly)
		{
			_btnRecommended.SetVisible((availableFilters & SurveyProductFilters.Recommended) == SurveyProductFilters.Recommended);
			_btnRecommended.Enabled = !isRecommendedFilterReadonly;
			_btnFocus.SetVisible((availableFilters & SurveyProductFilters.Focus)== SurveyProductFilters.Focus);
			_btnShowPacks.SetVisible((availableFilters & SurveyProductFilters.Packagings) == SurveyProductFilters.Packagings);
			_btnOnlyERPPacks.SetVisible((availableFilters & SurveyProductFilters.ERPPackagings) == SurveyProductFilters.ERPPackagings);
			_surveyFilters = currentFilters;
			RefreshToolbar();
		}

		public SurveyVisitInfo SurveyVisitInfo
		{
			get;set;
		}

		/// <summary>
		/// Sets each button's Checked from _surveyFilters. The finally block clears the guard even
		/// if a setter throws; otherwise every later toggle would be ignored.
		/// </summary>
		private void RefreshToolbar()
		{
			try
			{
				_isToolbarRefreshing = true;
				_btnUsed.Checked = (_surveyFilters & SurveyProductFilters.Completed) == SurveyProductFilters.Completed;
				_btnRecommended.Checked = (_surveyFilters & SurveyProductFilters.Recommended) == SurveyProductFilters.Recommended;
				_btnFocus.Checked = (_surveyFilters & SurveyProductFilters.Focus) == SurveyProductFilters.Focus;
				_btnShowPacks.Checked = (_surveyFilters & SurveyProductFilters.Packagings) == SurveyProductFilters.Packagings;
				_btnOnlyERPPacks.Checked = (_surveyFilters & SurveyProductFilters.ERPPackagings) == SurveyProductFilters.ERPPackagings;
			}
			finally
			{
				_isToolbarRefreshing = false;
			}
		}
	}
}
