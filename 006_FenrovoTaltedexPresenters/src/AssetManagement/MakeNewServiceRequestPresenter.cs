using System;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.Taltedex.Business.Model.Activities;
using Fenrovo.Taltedex.Business.Model.AssetManagement;
using Fenrovo.Taltedex.Business.Common;
using System.Threading.Tasks;

namespace Fenrovo.Taltedex.Presenters.AssetManagement
{
    /// <summary>
    ///     Presenter for the service request making screen.
    /// </summary>
    public class MakeNewServiceRequestPresenter : DetailPresenter<IMakeNewServiceRequestView>
    {
        #region ctor

        /// <summary>
        ///     Default c-tor.
        /// </summary>
        public MakeNewServiceRequestPresenter()
        {
        }

        #endregion

        #region fields

        private ServiceRequest _serviceRequest;

        #endregion

        #region implementation of PresenterBase

        /// <summary>
        ///     Method for configuring the view.
        /// </summary>
        public override void ConfigureView()
        {
            View.NeedsSavingConfirmation = true;
            View.AllowUpdate = true;
            View.Title = Properties.Resources.Assets_ServiceRequestDetails;
            View.BeginUpdateLayout(false);
            View.AddComboBoxItem(new DetailComboBoxItemDescriptor(
                Properties.Resources.Assets_MalfunctionType, 
                "MalfunctionTypeID",
                "ID",
                "Name") 
                { 
                    AllowEmptySelection = true,
                    EmptyItemText = Properties.Resources.CommonTexts_NoneM,
                    EmptySelectionText = Properties.Resources.CommonTexts_NoneM,
                    Mandatory = true
                });
            View.AddTextItem(new DetailTextItemDescriptor(
                Properties.Resources.CommonTexts_Comment, null, 255) { Name = "OtherInfo" });
            View.EndUpdateLayout(false);
        }

        protected override Task OnBeginLoadViewDataAsync()
        {
            // Only a missing request is created here, so one passed in through SetDatasource is
            // kept and bound as it is, and reloading never replaces a request already being
            // edited.
            if (_serviceRequest == null)
            {
                // The new request needs the view's customer and the current visit, so a current
                // visit must exist before this screen loads.
                _serviceRequest = ServiceRequest.CreateNew(this.View.SelectedCustomerID, ApplicationContext.Current.CurrentVisit.ID);
                _serviceRequest.Detail.FridgeID = View.FridgeID;
            }
            // The view binds to the request's detail, so the malfunction type is written to the
            // detail, while the comment is copied to the request itself in IsDataChanged.
            View.DataSource = _serviceRequest.Detail;
            return base.OnBeginLoadViewDataAsync();
        }

        /// <summary>
        ///     Hook run after services started to load data.
        /// </summary>
        protected override Task OnLoadDataAsync()
        {
            //Update malfunction types combobox selector
            var comboItem = View.GetItemProperties<DetailComboBoxItemDescriptor>("MalfunctionTypeID");
            if (comboItem != null)
            {
                // The malfunction type list is filled here rather than in ConfigureView, so each
                // load gets the current list.
                comboItem.DataSource = MalfunctionTypeInfo.GetAll();
                View.UpdateItemProperties(comboItem);
            }

            //Update service request data, if possible
            if (_serviceRequest != null)
            {
                var other =
                    View.GetItemProperties<DetailTextItemDescriptor>("OtherInfo");
                if (other != null)
                {
                    other.Text = _serviceRequest.OtherInfo;
                    View.UpdateItemProperties(other);
                }
            }

            // Closes the layout update begun in ConfigureView, this time passing true.
            View.EndUpdateLayout(true);
            return Task.CompletedTask;
        }

        /// <summary>
        ///     Hook method to execute if the data were unloaded.
        /// </summary>
        protected override void OnUnloadData()
        {
            base.OnUnloadData();
            if (this._serviceRequest != null)
            {
                // The request is disposed and the field set to null, so the next load creates a
                // fresh request unless SetDatasource supplies one.
                DisposeHelper.DisposeAndNullify(ref _serviceRequest);
            }
        }

        /// <summary>
        ///     Method to update the view's data.
        /// </summary>
        public override void RebindData()
        {
            //nothing to do yet
        }

        /// <summary>
        ///     Checks if the data were changed.
        /// </summary>
        /// <returns></returns>
        public override bool IsDataChanged()
        {
            var descriptor =
                    View.GetItemProperties<DetailTextItemDescriptor>("OtherInfo");
            // The comment box is not bound to the request, so its text is copied across on every
            // check; this assumes the "OtherInfo" item exists, because a null descriptor would
            // throw here.
            string other = descriptor.Text;
            if (_serviceRequest != null)
                _serviceRequest.OtherInfo = other;
            // Reports a change when either the request or its detail is in any state other than
            // Nothing; with no request it is always false.
            return this._serviceRequest != null
                &&
                (this._serviceRequest.State != Fenrovo.CompactFramework.BusinessObjects.ObjectState.Nothing
                || 
                this._serviceRequest.Detail.State != Fenrovo.CompactFramework.BusinessObjects.ObjectState.Nothing);
        }

        /// <summary>
        ///     Method to run when changes rejected.
        /// </summary>
        /// <remarks>
        ///     This method is used to execute additional code when after changes were
        ///     resetted in the UI.
        /// </remarks>
        public override void RejectDataChanges()
        {
            base.RejectDataChanges();
        }

        #endregion

        /// <summary>
        ///     Validates specifically the selected malfunction type.
        /// </summary>
        /// <returns>Returns a <see cref="ValidationResult"/> with the error
        /// message if the data are not valid.</returns>
        public override async Task<ValidationResult> ValidateDataAsync()
        {
            var result = await base.ValidateDataAsync();
            if (result.IsValid)
            {
                //Check malfunction type
                if (!_serviceRequest.Detail.MalfunctionTypeID.HasValue)
                {
                    result.IsValid = false;
                    result.Message = String.Format(Properties.Resources.ValidationMessages_MandatoryField, Properties.Resources.Assets_MalfunctionType);
                }
            }

            return result;
        }

        public override Task<bool> SaveDataAsync()
        {
            // The saved request is kept, so later checks and a repeat save use the saved object in
            // place of the one that was edited.
            _serviceRequest = ServiceRequest.SaveComplete(_serviceRequest);
            return Task.FromResult(true);
        }

        public void SetDatasource(ServiceRequest request)
        {
            _serviceRequest = request;
        }
    }
}
