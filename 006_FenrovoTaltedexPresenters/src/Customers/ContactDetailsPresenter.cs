/*
 * Edits the contact person of a Sale. ConfigureView lays out four text fields bound by property
 * name, OnLoadDataAsync wraps Sale in a ContactDetailsRowItem and binds it, and SaveDataAsync
 * either hands back the edited object or saves it, depending on WithoutSave.
 */
using System.Threading.Tasks;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Model.Sales;
using Fenrovo.Taltedex.Presenters.Properties;

namespace Fenrovo.Taltedex.Presenters.Customers
{
    public class ContactDetailsPresenter : DetailPresenter<IContactDetailsView>
    {
        private ContactDetailsRowItem _contactDetailsRow;

        public ContactDetailsPresenter()
        {
            // Lets validation errors raised by the row item reach the view.
            HandleErrorChanges = true;
        }

        public override void ConfigureView()
        {
            View.NeedsSavingConfirmation = false;
            View.AllowUpdate = true;
            View.Title = Resources.ContactPerson_Details;
            View.BeginUpdateLayout(false);
            View.AddTextItem(new DetailTextItemDescriptor(Resources.CustomPdf_Fullname, "ContactName", ContactDetailsRowItem.ContactNameMaxLength));
            View.AddTextItem(new DetailTextItemDescriptor(Resources.CustomPdf_CNP, "ContactPersonalCode", ContactDetailsRowItem.PersonalCodeMaxLength));
            // The phone limit of 20 matches the hard-coded check in
            // ContactDetailsRowItem.ContactPhone.
            View.AddTextItem(new DetailTextItemDescriptor(Resources.CustomPdf_PhoneNumber, "ContactPhone", 20));
            View.AddTextItem(new DetailTextItemDescriptor(Resources.CustomPdf_Email, "ContactEmail", ContactDetailsRowItem.ContactNameMaxLength));

            View.EndUpdateLayout(false);
        }

        protected override Task OnLoadDataAsync()
        {
            // Sale must be set before the load; the row item fills and validates its fields in its
            // constructor.
            _contactDetailsRow = new ContactDetailsRowItem(Sale) { TrackErrors = true };
            View.DataSource = _contactDetailsRow;
            View.EndUpdateLayout(true);

            return Task.CompletedTask;
        }

        protected override void OnUnloadData()
        {
            base.OnUnloadData();
            if (_contactDetailsRow != null) DisposeHelper.DisposeAndNullify(ref _contactDetailsRow);
        }

        public override void RebindData()
        {
            View.DataSource = _contactDetailsRow;
        }

        public override bool IsDataChanged()
        {
            // True for any state other than Unchanged or for any open validation error, so a row
            // whose fields are invalid counts as changed.
            return _contactDetailsRow.HasChanges();
        }

        public override void RejectDataChanges()
        {
            base.RejectDataChanges();
            _contactDetailsRow.RejectChanges();
        }

        public override Task<bool> SaveDataAsync()
        {
            // With WithoutSave the edited object is just handed back to the caller; otherwise Sale
            // is replaced by the result of SaveComplete.
            Sale = WithoutSave ? _contactDetailsRow.BusinessObject : Sale.SaveComplete(_contactDetailsRow.BusinessObject);

            return Task.FromResult(true);
        }

        public Sale Sale { get; set; }

        public bool WithoutSave { get; set; }
    }
}
