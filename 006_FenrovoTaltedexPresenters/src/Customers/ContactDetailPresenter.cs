/*
 * Shows a one-field dialog for a mandatory name and, on save, copies the typed text into Response
 * for the caller to read.
 */
using System.Threading.Tasks;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Presenters.Properties;

namespace Fenrovo.Taltedex.Presenters.Customers
{
    public class ContactDetailPresenter : DetailPresenter<IContactDetailView>
    {
        public ContactDetailPresenter()
        {
        }

        public override void ConfigureView()
        {
            View.NeedsSavingConfirmation = false;
            View.AllowUpdate = true;
            View.Title = Resources.ContactPerson_Details;
            View.BeginUpdateLayout(false);

            // The item name ResponseKey is the key SaveDataAsync uses to read the text back.
            View.AddTextItem(new DetailTextItemDescriptor(Resources.CommonTexts_Name, null) { Mandatory = true, Name = "ResponseKey" });

            View.EndUpdateLayout(false);
        }

        protected override Task OnLoadDataAsync()
        {
            View.EndUpdateLayout(true);

            return Task.CompletedTask;
        }

        protected override void OnUnloadData()
        {
            base.OnUnloadData();
        }

        public override void RebindData()
        {
            // No data source is bound; the field's text lives only in the view.
            View.DataSource = null;
        }

        public override bool IsDataChanged()
        {
            // Always reports changes, so the save path runs each time the dialog is confirmed.
            return true;
        }

        public override void RejectDataChanges()
        {
            base.RejectDataChanges();
        }

        public override Task<bool> SaveDataAsync()
        {
            // Saving always succeeds; only Response changes, and nothing is persisted here.
            Response = View.GetItemProperties<DetailTextItemDescriptor>("ResponseKey").Text;

            return Task.FromResult(true);
        }

        public string Response { get; set; }
    }
}
