/*
 * Renders asset survey documents as list rows and hosts them in a fragment and activity. Each
 * AssetSurveyRowItemHolder shows the survey icon, a synchronized mark, customer, survey date and
 * details count, plus one Comment property line. Menu actions go to
 * AssetSurveysPresenter.PerformActionAsync. AssetSurveysFragment turns off opening a document on
 * row click and builds each holder with its presenter.
 */
using System;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Graphics;
using Fenrovo.Taltedex.Presenters.AssetManagement;
using Fenrovo.Taltedex.Presenters.Documents;
using Fenrovo.Taltedex.Documents;
using Fenrovo.Taltedex.Business.Model.AssetManagement;
using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.UI.Controls;
using Fenrovo.CompactFramework.Presentation;
using System.Threading.Tasks;
using System.Collections.Generic;

namespace Fenrovo.Taltedex.AssetManagement
{
	class AssetSurveyRowItemHolder : DocumentRowItemHolder<AssetSurveyRowItem, AssetSurveysPresenter>
	{
		public AssetSurveyRowItemHolder(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer)
			: base(javaReference, transfer)
		{
		}

		public AssetSurveyRowItemHolder(View itemView, AssetSurveysPresenter presenter)
			: base(itemView, presenter)
		{
			this.PropertySeparator = " ";
		}

		public override void InitializeViews()
		{
			base.InitializeViews();
			// hide widgets we are not using
			this.Info1Widget.SetVisible(false, changeLayout: false);
			this.Info2Widget.SetVisible(false, changeLayout: false);
			this.Info3Widget.SetVisible(false, changeLayout: false);
			this.SpaceRightWidget.SetVisible(true, changeLayout: true);
			this.Divider1Widget.SetVisible(false);
			this.InfoPanel.SetVisible(false);
			this.CreatePropertiesPanel(0, 1, -1); // on phones there is not enough space to autmatically split lines of Comment field, so let's do it manually
		}

		protected override IList<string> ProvideDisplayProperties()
		{
			// Only "Comment" is requested, and GetDisplayPropertyInfo must match the same string.
			return new string[] { "Comment" };
		}

		protected override (string, string, Color) GetDisplayPropertyInfo(AssetSurveyRowItem item, string dataMember)
		{
			// Any other member gives a null caption and info in the default text colour.
			string caption = null, info = null;
			Color color = UIHelper.TextColor;

			if (dataMember == "Comment")
			{
				caption = Properties.Resources.CommonTexts_Comment;
				info = item.Comment;
			}

			return (caption, info, color);
		}

		protected override async Task OnPerformMenuActionAsync(NavigationAction action, AssetSurveyRowItem item)
		{
			await this.Presenter.PerformActionAsync(action, item);
		}

		protected override void OnUpdate(AssetSurveyRowItem item, bool isExpanded, string highlightedText)
		{
			this.IconWidget.SetVisible();
			this.SetIcon("MainFridgeSurvey");
			// The small icon marks surveys that are already synchronized.
			this.IconSmallWidget.SetVisible(item.IsSynchronized);
			this.Text1Widget.Text = item.CustomerName;
			this.Text2Widget.Text = item.FormattedSurveyDate;

			this.SetDetailsCount(item.FormattedDetailsCount);

			// set info on the right side panel
			this._documentActions = this.Presenter?.ProvideDocumentActions(item);

			// A missing presenter or action list makes the comparison false, which hides the
			// options button.
			this.ButtonOptionsWidget.SetVisible((this._documentActions?.Items.Count > 0), changeLayout: true);

			// The more button is always shown for surveys.
			this.ButtonMoreWidget.SetVisible(true, changeLayout: true);

			this.UpdatePropertiesPanel(item);
		}
	}

	public class AssetSurveysFragment : DocumentsFragment<AssetSurveysPresenter>, IAssetSurveysView
	{
		public AssetSurveysFragment()
			: base()
		{
			// Clicking a row does not open the survey document.
			this.ShowDocumentOnRowClick = false;
		}

		protected override IList<TabularDataRowInfo> ProvideListRowsInfo()
		{
			return new[]
			{
				new TabularDataRowInfo(Resource.Layout.inventory_RowItem, typeof(AssetSurveyRowItemHolder))
			};
		}

		public override TabularDataRowViewHolder CreateRowViewHolder(TabularDataRowInfo rowInfo, View rowView)
		{
			// The row info has no factory, so every holder is created here with the fragment's
			// presenter, whatever rowInfo is.
			return new AssetSurveyRowItemHolder(rowView, this.Presenter);
		}
	}

	[Activity(WindowSoftInputMode = Platform.UI.Constants.DefaultSoftInputMode, ScreenOrientation = Platform.UI.Constants.DefaultOrientation)]
	public class AssetSurveysActivity : DocumentsActivity<AssetSurveysFragment>
	{
		protected override Bundle CreateFragmentArguments(IPresentationViewProxy viewProxy)
		{
			return base.CreateFragmentArguments(viewProxy);
		}
	}
}
