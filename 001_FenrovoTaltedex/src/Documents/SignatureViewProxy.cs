/*
 * View proxy naming SignatureActivity as the screen to open. HasSignature is always false, and
 * SaveSignature completes with false without saving anything.
 */
using Android.Graphics;
using System.Threading.Tasks;
using Fenrovo.CompactFramework.UI;
using Fenrovo.Taltedex.Presenters.Documents;

namespace Fenrovo.Taltedex.Documents
{
    public class SignatureViewProxy : PresentationViewProxy, ISignatureView
    {
        public SignatureViewProxy()
            :base(typeof(SignatureActivity))
        {
        }

        public bool HasSignature { get; }

        public Task<bool> SaveSignature()
        {
            return Task.FromResult(false);
        }
    }
}
