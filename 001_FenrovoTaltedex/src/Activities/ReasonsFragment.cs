/*
 * A list fragment for choosing reasons. InitializeFromArguments restores the reason types, the
 * optional selected ID and the packaging flag from the bundle built by ReasonsActivity. The list
 * allows multiple selection, with dividers and a header. Each row is a ReasonInfoRowItemHolder,
 * and validating the selection is left to the presenter.
 */
using System.Collections.Generic;
using Android.OS;
using Android.Views;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.UI.Controls;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Presenters.Activities;

namespace Fenrovo.Taltedex.Activities
{
	public class ReasonsFragment : ListFragment<ReasonsPresenter>, IReasonsView
	{
		#region Constructors

		public ReasonsFragment()
		{
			// Closing through the close button reports Cancel unless this default is changed.
			CloseButtonDefaultViewResult = ViewResult.Cancel;
		}

		#endregion
		#region Public Properties

		public bool UsePackagingReasons { get; set; }

		public ReasonTypes ReasonTypes { get; set; }

		public int? SelectedReasonID { get; set; }

		#endregion

		#region Protected Methods

		protected override void InitializeFromArguments(Bundle args)
		{
			// Restores the enum from its stored int. A missing key yields GetInt's default of 0.
			ReasonTypes = (ReasonTypes)args.GetInt("ReasonTypes");

			// Without this check, GetInt would return 0 and wrongly set a selected ID.
			if (args.ContainsKey("SelectedReasonID"))
				SelectedReasonID = args.GetInt("SelectedReasonID");

			// False when the key is absent.
			UsePackagingReasons = args.GetBoolean("UsePackagingReasons", false);
		}

		protected override void InitializeWidgets(View view)
		{
			base.InitializeWidgets(view);
			SelectionMode = SelectionMode.MultiSelection;
			ListView.HasDividers = true;
			ListView.HeaderVisible = true;
		}

		protected override IList<TabularDataRowInfo> ProvideListRowsInfo()
		{
			// A single row type: every reason uses the ListItemReason layout and its holder.
			return new TabularDataRowInfo[]
			{
				new TabularDataRowInfo(Resource.Layout.ListItemReason, typeof(ReasonInfoRowItemHolder), (itemView) => new ReasonInfoRowItemHolder(itemView))
			};
		}

		#endregion

		#region Public Methods

		public override ValidationResult ValidateSelection()
		{
			return Presenter.ValidateSelectedReason();
		}

		public void SetHeaderText(string headerText)
		{
			ListView.HeaderText = headerText;
			// Header text is aligned to the start edge.
			ListView.Header.TextAlignment = Android.Views.TextAlignment.TextStart;
		}

		#endregion
	}
}
