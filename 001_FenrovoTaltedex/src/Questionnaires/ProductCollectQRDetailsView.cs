/*
 * Shows a single product's questionnaire answers in a one-column detail form, which can be
 * read-only or a history view. The proxy carries ProductID, IsReadOnly and IsHistory and can
 * persist them as JSON. The activity copies these values into a Bundle under fixed keys, and the
 * fragment reads them back in InitializeFromArguments before its widgets are built.
 * CreateCustomItem turns the presenter's history descriptors into matching history widgets, and
 * OpenProductLink hands a URL to whatever app handles viewing it.
 */
using System;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using Java.Lang;
using Android.Net;
using Fenrovo.CompactFramework;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.Taltedex.Business.Model.Questionnaires;
using Fenrovo.Taltedex.Business.Services;
using Fenrovo.Taltedex.Presenters.Questionnaires;
using Fenrovo.Taltedex.Presenters.Questionnaires.DetailHistoryItems;
using Newtonsoft.Json;
using Fenrovo.CompactFramework.UI.Controls;
using Fenrovo.CompactFramework.Serialization;
using Fenrovo.Taltedex.Questionnaires.DetailHistoryItems;

namespace Fenrovo.Taltedex.Questionnaires
{
    [Activity]
    public class ProductCollectQRDetailsActivity : FragmentActivity<ProductCollectQRDetailsFragment>
    {
        protected override int ActivityLayoutId
        {
            // Hosts the fragment in an otherwise empty layout.
            get { return Resource.Layout.EmptyFragmentView; }
        }

        protected override Bundle CreateFragmentArguments(IPresentationViewProxy viewProxy)
        {
            var proxy = viewProxy as ProductCollectQRDetailsViewProxy;
            var result = new Bundle();
            // These keys must match the strings read in
            // ProductCollectQRDetailsFragment.InitializeFromArguments.
            result.PutInt("ProductID", proxy.ProductID);
            result.PutBoolean("IsReadOnly", proxy.IsReadOnly);
            result.PutBoolean("IsHistory", proxy.IsHistory);
            return result;
        }
    }

    public class ProductCollectQRDetailsFragment : DetailFragment<ProductCollectQRDetailsPresenter>, IProductCollectQRDetailsView
    {
        public ProductCollectQRDetailsFragment()
        {

        }

        #region Properties
        public int ProductID { get; set; }

        public bool IsReadOnly { get; set; }

        public bool IsHistory { get; set; }
        #endregion

        #region Methods
        protected override void InitializeFromArguments(Bundle args)
        {
            // Missing keys fall back to ProductID 0, IsReadOnly on and IsHistory off.
            this.ProductID = args.GetInt("ProductID");
            this.IsReadOnly = args.GetBoolean("IsReadOnly", true);
            this.IsHistory = args.GetBoolean("IsHistory", false);
        }

        protected override void InitializeWidgets(View view)
        {
            base.InitializeWidgets(view);

            // Uses a single column with default icons and a mask that marks mandatory fields.
            this.DetailView.ColumnsCount = 1;
            this.DetailView.VisibleIcons = true;
            this.DetailView.ShowDefaultIcons = true;
            this.DetailView.ShowMandatoryIconMask = true;
        }
        #endregion

        protected override DetailItem CreateCustomItem(DetailItemDescriptor descriptor)
        {
            // Each history descriptor type gets its own history widget; any other descriptor goes
            // to the base implementation.
            if(descriptor is DetailHistoryNumericItemDescriptor historyNumItemDescriptor)
            {
                return new DetailHistoryNumericItem(historyNumItemDescriptor);
            }
            else if(descriptor is DetailHistoryTextItemDescriptor historyTextItemDescriptor)
            {
                return new DetailHistoryTextItem(historyTextItemDescriptor);
            }
            else if (descriptor is DetailHistoryDateTimeItemDescriptor historyDateTimeItemDescriptor)
            {
                return new DetailHistoryDateTimeItem(historyDateTimeItemDescriptor);
            }
            else if (descriptor is DetailHistoryChoiceItemDescriptor historyRadioGroupItemDescriptor)
            {
                return new DetailHistoryChoiceItem(historyRadioGroupItemDescriptor);
            }
            else if( descriptor is DetailHistoryComboBoxItemDescriptor historyComboBoxItemDescriptor)
            {
                return new DetailHistoryComboBoxItem(historyComboBoxItemDescriptor);
            }

            return base.CreateCustomItem(descriptor);   // Default item
        }

        public void OpenProductLink(string url)
        {
            // ACTION_VIEW lets Android choose an app to open the parsed URI, for example a browser
            // for an http link; the url is passed to Android.Net.Uri.Parse without any check here.
            var intent = new Intent(Intent.ActionView);
            intent.SetData(Android.Net.Uri.Parse(url));
            this.StartActivity(intent);
        }
    }

    public class ProductCollectQRDetailsViewProxy : DetailViewProxy, IProductCollectQRDetailsView
    {
        #region Ctor
        public ProductCollectQRDetailsViewProxy() : base(typeof(ProductCollectQRDetailsActivity))
        {

        }
        #endregion

        #region Properties
        /// <summary>
        /// Set by the caller before the screen is opened; CreateFragmentArguments copies these
        /// three values into the fragment's Bundle.
        /// </summary>
        public int ProductID { get; set; }

        public bool IsReadOnly { get; set; }

        public bool IsHistory { get; set; }
        #endregion

        #region Methods
        public void OpenProductLink(string url)
        {
        }

        protected override void OnWriteJson(JsonTextWriter writer)
        {
            base.OnWriteJson(writer);
            // Property names come from nameof, so the JSON keys are ProductID, IsReadOnly and
            // IsHistory, the same strings OnReadJson switches on.
            writer.WritePropertyValue<int>(nameof(this.ProductID), this.ProductID);
            writer.WritePropertyValue<bool>(nameof(this.IsReadOnly), this.IsReadOnly);
            writer.WritePropertyValue<bool>(nameof(this.IsHistory), this.IsHistory);
        }

        protected override void OnReadJson(JsonTextReader reader, string currentProperty)
        {
            // A value that fails to read leaves the property at its current value, and
            // unrecognised properties go to the base reader so inherited state still round-trips.
            switch (currentProperty)
            {
                case nameof(ProductID):
                    if (reader.TryReadPropertyValue<int>(out var productId))
                    {
                        this.ProductID = productId;
                    }
                    break;
                case nameof(IsHistory):
                    if (reader.TryReadPropertyValue<bool>(out var isHistory))
                    {
                        this.IsHistory = isHistory;
                    }
                    break;
                case nameof(this.IsReadOnly):
                    if (reader.TryReadPropertyValue<bool>(out var IsReadOnly))
                    {
                        this.IsReadOnly = IsReadOnly;
                    }
                    break;
                default:
                    base.OnReadJson(reader, currentProperty);
                    break;
            }
        }
        #endregion
    }
}
