/*
 * Shows the questionnaires for a customer and the current employee as a tabbed list with
 * expandable action rows. The activity's arguments set the title, employee and customer.
 * InitializeWidgets subscribes to expanded-row clicks and OnDestroyView unsubscribes. Each click's
 * key picks a presenter call for that row's QuestionnaireRowItem, and exceptions go to
 * HandleExceptionAsync. The IR picture methods reuse or create a camera helper of the needed type
 * on the hosting activity, so the activity's OnActivityResult and this fragment's OnResume can
 * route back to it.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Support.V7.Widget;
using Android.Views;
using Newtonsoft.Json;
using Fenrovo.CompactFramework.Logging;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.Serialization;
using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.UI.Controls;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.Taltedex.Presenters.Customers;
using Fenrovo.Taltedex.Presenters.Questionnaires;
using Fenrovo.CompactFramework.Localization;
using Fenrovo.Taltedex.Business.Model.Pictures;
using Fenrovo.Taltedex.Business.Model.Questionnaires.IR;
using Fenrovo.Taltedex.Business.Model.Questionnaires.IR.SyraRix;
using Fenrovo.Taltedex.Questionnaires.IR;

namespace Fenrovo.Taltedex.Questionnaires
{
    public class FillQuestionnairesListFragment 
	    : 
	    TabListFragment<FillQuestionnairesListPresenter>,
        IFillQuestionnairesListView
    {
	    #region Constructors

	    protected override void InitializeFromArguments(Bundle args)
	    {
		    Title = args.GetString("Title", null);
		    SelectedCustomer = JsonHelper.DeserializeObject<CustomerRowItem>(args.GetString("SelectedCustomer", null));
		    // Falls back to 0 when the bundle has no employee id.
		    CurrentEmployeeID = args.GetInt("CurrentEmployeeID", 0);
	    }

	    #endregion

		#region Initialization of the list
		protected override void InitializeWidgets(View view)
	    {
			// Null when no customer was passed in the arguments.
			Subtitle = SelectedCustomer?.Name;
			base.InitializeWidgets(view);

			ListView.ExpandedRowClick += OnListViewExpandedRowClick;

		    TabLayout.TabMode = Android.Support.Design.Widget.TabLayout.ModeFixed;
			// On phones the fixed tabs fill the full width; on other devices they are centred.
			TabLayout.TabGravity = IsRunningOnPhone ? Android.Support.Design.Widget.TabLayout.GravityFill : Android.Support.Design.Widget.TabLayout.GravityCenter;

			Activity.Title = Title;
	    }

		protected override void OnConfigureView()
		{
			base.OnConfigureView();
		    SetTabsVisible(true);
		}

		public override void OnDestroyView()
	    {
		    ListView.ExpandedRowClick -= OnListViewExpandedRowClick;
			base.OnDestroyView();
		}

		protected override IList<TabularDataRowInfo> ProvideListRowsInfo()
		{
			return new TabularDataRowInfo []
		    {
			    new TabularDataRowInfo(Resource.Layout.QuestionnaireFillListItem, typeof(QuestionnaireRowItemHolder), itemView => new QuestionnaireRowItemHolder(itemView))
		    };
		}



		public override void OnResume()
		{
			base.OnResume();

			var activity = Activity as FillQuestionnairesListActivity;
			if (activity != null)
			{
				activity.CameraApp?.OnFragmentResumed();
			}
		}


		protected override IDictionary<string, TabularDataRowInfo> ProvideListExpandedRowsInfo()
	    {
		    // Supervisor visits get a different set of row actions.
		    if (!Presenter.IsSupervisorVisit)
		    {
			    return QuestionnaireRowItemActionHolder.GetActionsInfo();
		    }
		    return QuestionnaireRowItemActionHolder.GetSupervisorActionsInfo();
	    }

		/// <summary>
		/// The edit, delete and history actions are always offered. ViewHistoryControl is added
		/// only when the selected tab's Tag converts to 1; with no selected tab the tag stays 0.
		/// </summary>
		public override IList<string> GetExpandedRowsKeys(int rowIndex)
		{
			IList<string> keys = new List<string>();
			keys.Add("EditQuestionnaire");
			keys.Add("DeleteQuestionnaire");
			keys.Add("ViewHistory");
			int tag = 0;
			var tab = GetSelectedTab();
		    if (tab != null)
		    {
				tag = System.Convert.ToInt32(tab.Tag);
			}

			if ( tag == 1 )
			{
				keys.Add("ViewHistoryControl");
			}
			Log.Debug("End GetExpandedRowsKeys");
		    return keys;
		}

	    #endregion

	    #region Field and some Accessors

		public CustomerRowItem SelectedCustomer { get; set; }
	    public int CurrentEmployeeID { get; set; }

	    #endregion

        #region ItemView events implementation

	    /// <summary>
	    /// Looks up the recycler view inside the list and asks its adapter to rebind every row;
	    /// does nothing if either is missing.
	    /// </summary>
	    public void RefreshList()
	    {
		    var adapter = ListView.FindViewById<RecyclerView>(Resource.Id.recyclerView)?.GetAdapter();
		    adapter?.NotifyDataSetChanged();
		}

        /// <summary>
        /// The activity holds one camera helper at a time, so asking for the other helper type
        /// replaces it. Without the hosting activity, a completed task with a null result is
        /// returned.
        /// </summary>
        public Task<IRSessionResult> TakeSyraRixIRPictures(IRPictureContextInfo contextInfo)
	    {
		    var activity = Activity as FillQuestionnairesListActivity;
		    if (activity != null)
		    {
			    var proxy = activity.CameraApp as SyraRixCameraApp;
			    if (proxy == null)
			    {
				    proxy = new SyraRixCameraApp(this);
				    activity.CameraApp = proxy;
			    }

				return proxy.TakeIRPictures(contextInfo);
		    }

		    return Task.FromResult<IRSessionResult>(null);
	    }

	    public Task<IRTaltedexSessionResult> TakeTaltedexIRPictures(IRPictureContextInfo contextInfo)
	    {
		    var activity = Activity as FillQuestionnairesListActivity;
		    if (activity != null)
		    {
			    var proxy = activity.CameraApp as FenrovoCameraApp;
			    if (proxy == null)
			    {
				    proxy = new FenrovoCameraApp(this);
				    activity.CameraApp = proxy;
			    }

				return proxy.TakeIRPictures(contextInfo, null);
		    }

		    return Task.FromResult<IRTaltedexSessionResult>(null);
	    }

#endregion

        #region Event handlers and their helpers

	    /// <summary>
	    /// This handler is async void, so every exception is caught here rather than escaping.
	    /// Delete and the two history actions run only when the item allows them.
	    /// </summary>
	    private async void OnListViewExpandedRowClick(object sender, ExpandedRowClickEventArgs e)
	    {
		    try
		    {
			    var item = GetRowItem<QuestionnaireRowItem>(e.RowIndex);

				switch (e.Key)
			    {
				    case "EditQuestionnaire" :
					    await Presenter.EditResponses(item);
				    break;

				    case "DeleteQuestionnaire" :
					    if (item.CanHaveDeleteOperation())
					    {
							await Presenter.DeleteResponses(item);
						}
                    break;

				    case "ViewHistory" :
					    if (item.HasHistory())
						{
							await Presenter.ViewHistory(item);
					    }
				    break;

				    case "ViewHistoryControl" :
					    if (item.HasHistoryControl())
						{
						    await Presenter.ViewHistoryControl(item);
					    }
				    break;
			    }
			}
		    catch (System.Exception err)
		    {
			    await HandleExceptionAsync(err);
			}
	    }

	    #endregion
    }
}
