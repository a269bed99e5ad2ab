/*
 * Shows print configuration details. The fragment fills its properties from the bundle built by
 * PrintConfigurationActivity, and when the view proxy is updated it writes its PrintConfiguration
 * back. PrintConfigurationViewProxy carries the same five values on the presenter side and names
 * PrintConfigurationActivity as the activity to open. A property added to the proxy therefore
 * needs a bundle key in the activity and a matching read here. Document series descriptors get
 * their own item type, and every other descriptor goes to the base detail fragment.
 */
#region Using Directives

using Android.Content;
using Android.OS;
using Android.Views;
using Newtonsoft.Json;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.Serialization;
using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.UI.Controls;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Printing;
using Fenrovo.Taltedex.Presenters.Printing;
using Fenrovo.Taltedex.Presenters.Receipts;
using Fenrovo.Taltedex.Properties;
using Fenrovo.Taltedex.Receipts;

#endregion

namespace Fenrovo.Taltedex.Printing
{
    public class PrintConfigurationFragment : DetailFragment<PrintConfigurationPresenter>, IPrintConfigurationView
    {
        #region Constructors

        public PrintConfigurationFragment()
        {
            // Leaving through the close button reports Cancel unless some other result is set.
            CloseButtonDefaultViewResult = ViewResult.Cancel;
        }

        #endregion

        #region Properties

        public DocumentType DocumentType
        {
            get;
            set;
        }
        
        public PrintConfigurationInfo PrintConfiguration
        {
            get;
            set;
        }

        public PrintOperation PrintOperation
        {
            get;
            set;
        }

        public bool AllowLinkedTemplatePrint
        {
            get;
            set;
        }

        public bool Reprint
        {
            get;
            set;
        }

        #endregion

        #region Methods

        protected override void InitializeFromArguments(Bundle args)
        {
            Reprint = args.GetBoolean("Reprint");
            // Undoes the sbyte cast made in PrintConfigurationActivity, and a missing key reads as
            // 0.
            DocumentType = (DocumentType) args.GetByte("DocumentType");
            PrintOperation = (PrintOperation) args.GetByte("PrintOperation");
            // Rebuilds the configuration from the JSON string put in the bundle by the activity.
            PrintConfiguration = JsonHelper.DeserializeObject<PrintConfigurationInfo>(args.GetString("PrintConfiguration"));
            AllowLinkedTemplatePrint = args.GetBoolean("AllowLinkedTemplatePrint");
        }

        protected override void UpdateViewProxy(IPresentationViewProxy viewProxy)
        {
            base.UpdateViewProxy(viewProxy);

            (viewProxy as IPrintConfigurationView).PrintConfiguration = PrintConfiguration;
        }

        protected override DetailItem CreateCustomItem(DetailItemDescriptor descriptor)
        {
            // Document series rows need their own item class, and the base cannot build them.
            if (descriptor is DetailDocumentSeriesItemDescriptor d)
            {
                return new DetailDocumentSeriesItem(d);
            }

            return base.CreateCustomItem(descriptor);
        }

        #endregion
    }

    /// <summary>
    /// Holds the values the presenter sets before the print configuration screen opens, and the
    /// base constructor receives the activity type to start.
    /// </summary>
    public class PrintConfigurationViewProxy : DetailViewProxy, IPrintConfigurationView
    {
        #region Constructors

        public PrintConfigurationViewProxy() :
            base(typeof(PrintConfigurationActivity))
        { }

        #endregion

        #region Properties

        public DocumentType DocumentType
        {
            get;
            set;
        }
        
        public PrintConfigurationInfo PrintConfiguration
        {
            get;
            set;
        }

        public PrintOperation PrintOperation
        {
            get;
            set;
        }

        public bool Reprint
        {
            get;
            set;
        }

        public bool AllowLinkedTemplatePrint
        {
            get;
            set;
        }

        #endregion
    }
}
