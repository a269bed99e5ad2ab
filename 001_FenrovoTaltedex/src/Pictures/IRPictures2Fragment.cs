/*
 * List fragment for infrared pictures. It reads the picture context and two optional questionnaire
 * ID lists from its argument bundle, where each is a JSON string. It shows one row type whose
 * holders get the presenter, and sends row clicks and the Delete and Info row actions to presenter
 * calls, each run under the fragment lock with errors passed to HandleExceptionAsync. Handlers are
 * attached in InitializeWidgets and detached in OnDestroyView. TakeIRPictures creates or reuses a
 * camera app stored on the hosting activity.
 */
using System;
using System.Collections.Generic;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using Newtonsoft.Json;
using Fenrovo.CompactFramework;
using Fenrovo.CompactFramework.Serialization;
using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.UI.Controls;
using Fenrovo.Taltedex.Business.Model.Pictures;
using Fenrovo.Taltedex.Business.Model.Questionnaires.IR;
using Fenrovo.Taltedex.Pictures;
using Fenrovo.Taltedex.Presenters.Pictures;
using Fenrovo.Taltedex.Questionnaires.IR;

namespace Fenrovo.Taltedex.Pictures
{
    public class IRPictures2Fragment : ListFragment<IRPictures2Presenter>, IIRPictures2View
    {
        #region Private nested classes

        #endregion

        #region Public constants

        public const String PictureContextInfoKey = "PictureContextInfo";
        public const String IRQuestionnaireIDsKey = "IRQuestionnaireIDs";
        public const String SelectedQuestionnaireIDsKey = "SelectedQuestionnaireIDs";

        #endregion

        #region Protected methods

        protected override void InitializeFromArguments(Bundle args)
        {
            // The context is always read. The two ID lists are read only when their keys exist,
            // and otherwise keep their current value.
            PictureContextInfo = JsonHelper.DeserializeCustomObject<IRPictureContextInfo>(args.GetString(PictureContextInfoKey));
            if (args.ContainsKey(IRQuestionnaireIDsKey))
            {
                // The string holds a JSON array of integers; for example "[3,7]" gives the list 3,
                // 7.
                IRQuestionnaireIDs = JsonConvert.DeserializeObject<IList<Int32>>(args.GetString(IRQuestionnaireIDsKey));
            }
            if (args.ContainsKey(SelectedQuestionnaireIDsKey))
            {
                SelectedQuestionnaireIDs = JsonConvert.DeserializeObject<IList<Int32>>(args.GetString(SelectedQuestionnaireIDsKey));
            }
        }

        protected override void InitializeWidgets(View view)
        {
            base.InitializeWidgets(view);
            // Paired with the removal in OnDestroyView, so a destroyed view stops calling into
            // this fragment.
            ListView.RowClick += OnListRowClick;
            ListView.RowActionClick += OnListRowActionClick;
        }

        public override void OnDestroyView()
        {
            // ListView can be null when widgets were never set up, so detaching is skipped then.
            if (ListView != null)
            {
                ListView.RowClick -= OnListRowClick;
                ListView.RowActionClick -= OnListRowActionClick;
            }
            base.OnDestroyView();
        }

        protected override IList<TabularDataRowInfo> ProvideListRowsInfo()
        {
            // The single row layout's factory gives each new holder the fragment's current
            // Presenter.
            return new TabularDataRowInfo[] {
                new TabularDataRowInfo(Resource.Layout.IRPictureInfo2Item, typeof(IRPictureInfo2RowItemHolder),
                    (View itemView) => { return new IRPictureInfo2RowItemHolder(itemView, Presenter); })
            };
        }

        public override IList<TabularDataRowAction> GetRowActions(TabularDataRowInfo rowInfo)
        {
            TabularDataRowAction actInfo = new TabularDataRowAction("Info", Fenrovo.Taltedex.Properties.Resources.ProductInfo_QProductInfoPlural)
            {
                ImageName = "ActionInfo",
                BackgroundColor = UIHelper.SecondaryColorLight,
            };
            // Both actions, Info and Delete, are offered only when the context allows taking
            // pictures. Otherwise null is returned, and rows get no actions.
            if (PictureContextInfo != null && PictureContextInfo.AllowTakePicture)
            {
                return new TabularDataRowAction[] { actInfo, TabularDataRowAction.CreateDeleteAction(null, null) };
            }
            return null;
        }

        public override void OnResume()
        {
            base.OnResume();

            (Activity as IRPictures2Activity)?.CameraApp?.OnFragmentResumed();
        }

        public IRPictureContextInfo PictureContextInfo { get; set; }

        public IList<Int32> IRQuestionnaireIDs { get; set; }

        public IList<Int32> SelectedQuestionnaireIDs { get; set; }

        #endregion

        #region Public Methods

        #endregion

        #region Event Handlers

        private async void OnListRowClick(Object sender, RowClickEventArgs e)
        {
            var activity = Activity as Fenrovo.CompactFramework.UI.BaseActivity;
            // A click is ignored when the host activity refuses to start another activity.
            if (activity != null && !activity.CanStartActivity())
            {
                return;
            }
            // A failed lock drops the click, so rapid taps do not run two presenter calls at once.
            if (!AquireLock(true))
            {
                return;
            }
            try
            {
                var pictureInfoItem = GetRowItem<IRPictureInfoRowItem>(e.RowIndex);
                if (pictureInfoItem != null)
                {
                    // async void handler: exceptions are caught here and passed to
                    // HandleExceptionAsync, and the lock is released in finally either way.
                    await Presenter.HandlePictureAsync(pictureInfoItem);
                }
            }
            catch (Exception ex)
            {
                await HandleExceptionAsync(ex);
            }
            finally
            {
                ReleaseLock();
            }
        }

        private async void OnListRowActionClick(Object sender, RowActionClickEventArgs e)
        {
            // Short-circuit order: the lock is requested first, and the action name is checked
            // only after it is granted. Only Delete and Info are handled.
            var canExecute = AquireLock(true) && (e.Action.Name == "Delete" ||
                e.Action.Name == "Info");
            if (!canExecute)
            {
                return;
            }

            try
            {
                var pictureInfoItem = GetRowItem<IRPictureInfoRowItem>(e.RowIndex);
                // A row index that gives no IRPictureInfoRowItem does nothing.
                if (pictureInfoItem != null)
                {
                    if (e.Action.Name == "Delete")
                    {
                        await Presenter.DeletePictureAsync(pictureInfoItem);
                    }
                    if (e.Action.Name == "Info")
                    {
                        await Presenter.ShowIRResults(pictureInfoItem);
                    }
                }
            }
            catch (Exception ex)
            {
                await HandleExceptionAsync(ex);
            }
            finally
            {
                ReleaseLock();
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Starts a camera session for the given row and context. The result is null when the
        /// fragment is not hosted by IRPictures2Activity.
        /// </summary>
        public System.Threading.Tasks.Task<IRTaltedexSessionResult> TakeIRPictures(IRPictureInfoRowItem pictureItem, IRPictureContextInfo contextInfo)
        {
            if (Activity is IRPictures2Activity activity)
            {
                var cameraApp = activity.CameraApp as FenrovoCameraApp;
                // A missing camera app, or one of another type, is replaced by a new one stored on
                // the activity, so later calls and OnResume use the same instance.
                if (cameraApp == null)
                {
                    cameraApp = new FenrovoCameraApp(this);
                    activity.CameraApp = cameraApp;
                }
                return cameraApp.TakeIRPictures(contextInfo, pictureItem);
            }
            return System.Threading.Tasks.Task.FromResult<IRTaltedexSessionResult>(null);
        }
        #endregion
    }
}
