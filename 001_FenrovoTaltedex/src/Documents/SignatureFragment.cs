/*
 * Signature capture screen. It sets up a signature pad with a localized caption and clear label,
 * and reports whether the pad is blank. Saving writes the drawing as a PNG to the presenter's
 * signature path, and any failure is reported through HandleExceptionAsync and returned as false.
 */
using Android.Graphics;
using System;
using System.IO;
using System.Threading.Tasks;
using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.Taltedex.Presenters.Documents;
using Fenrovo.Taltedex.Properties;
using FenrovoResources = Fenrovo.Taltedex.Properties.Resources;

namespace Fenrovo.Taltedex.Documents
{
    public class SignatureFragment : BaseFragment<SignaturePresenter>, ISignatureView
    {
        /// <summary>
        /// Looked up in InitializeWidgets and disposed and nulled in OnDestroyView; HasSignature
        /// and SaveSignature need it while the view exists.
        /// </summary>
        private Xamarin.Controls.SignaturePadView _signature;

        /// <summary>
        /// Reads the "Title" key that SignatureActivity writes from its proxy.
        /// </summary>
        protected override void InitializeFromArguments(Android.OS.Bundle args)
        {
            Title = args.GetString(nameof(Title));
        }

        protected override void InitializeWidgets(Android.Views.View view)
        {
            _signature = view.FindViewById<Xamarin.Controls.SignaturePadView>(Resource.Id.signaturePad);
            _signature.Caption.SetText(FenrovoResources.Signature_SignHere, false);
            _signature.Caption.SetTextColor(UIHelper.TextColorDisabled);
            // Keeps the left and right padding but sets the top to 1 and the bottom to 25 pixels.
            _signature.Caption.SetPadding(_signature.Caption.PaddingLeft, 1, _signature.Caption.PaddingRight, 25);
            _signature.SignaturePrompt.Text = string.Empty;
            _signature.ClearLabelText = FenrovoResources.CommonTexts_Delete;
            _signature.ClearLabel.SetTextSize(Android.Util.ComplexUnitType.Sp, 16);
            _signature.SetBackgroundColor(UIHelper.WindowBackground);
            _signature.StrokeColor = Color.Black;
        }

        protected override int FragmentLayoutId { get { return Resource.Layout.signature; } }

        public override void OnDestroyView()
        {
            DisposeHelper.DisposeAndNullify(ref _signature);

            base.OnDestroyView();
        }

        #region ISignatureView implementation

        public bool HasSignature
        {
            get { return !_signature.IsBlank; }
        }

        /// <summary>
        /// A null image from the pad returns false without creating a file.
        /// </summary>
        public async Task<bool> SaveSignature()
        {
            try
            {
                using (var bitmap = _signature.GetImage(true, true))
                {
                    if (bitmap != null)
                    {
                        // CreateNew throws IOException if a file already exists at the path; the
                        // catch reports it and returns false.
                        using (var fs = new FileStream(Presenter.SignaturePath, FileMode.CreateNew))
                        {
                            // For PNG the quality argument is ignored because the format is
                            // lossless.
                            bitmap.Compress(Android.Graphics.Bitmap.CompressFormat.Png, 100, fs);
                            fs.Close();
                        }
                    }
                    else
                    {
                        return false;
                    }
                }
            }
            catch (Exception exc)
            {
                await HandleExceptionAsync(exc);
                return false;
            }

            // Returns true only when the bitmap was written.
            return true;
        }
        #endregion
    }
}
