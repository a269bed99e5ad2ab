using System.Threading.Tasks;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Business.Interfaces;

namespace Fenrovo.Taltedex.Presenters.Documents
{
    /// <summary>
    /// Signature capture. The view writes the drawn signature as a PNG to SignaturePath when the
    /// screen is confirmed; the caller reads SignaturePath afterwards. The title is set by the
    /// caller.
    /// </summary>
    public class SignaturePresenter : ViewPresenter<ISignatureView>
    {
        private readonly IDocumentManager _documentManager;
        private string _signaturePath;

        public SignaturePresenter(IDocumentManager documentManager)
        {
            _documentManager = documentManager;
        }

        /// <summary>
        /// A new file in the signatures folder, chosen on first use and kept until the next
        /// signature screen loads.
        /// </summary>
        public string SignaturePath
        {
            get
            {
                if (_signaturePath == null)
                    _signaturePath = _documentManager.ProvideNewSignaturePath();
                return _signaturePath;
            }
        }

        public override void ConfigureView()
        {
            View.NeedsSavingConfirmation = false;
        }

        public override void RebindData()
        {
        }

        protected override Task OnLoadDataAsync()
        {
            // The container keeps one presenter for every signature screen (a sale asks for the
            // contact's, then the employee's), so each screen starts a file of its own.
            _signaturePath = null;
            return Task.CompletedTask;
        }

        /// <summary>
        /// Only a drawn signature is saved.
        /// </summary>
        public override bool IsDataChanged()
        {
            return View.HasSignature;
        }

        public override Task<bool> SaveDataAsync()
        {
            return View.SaveSignature();
        }
    }
}
