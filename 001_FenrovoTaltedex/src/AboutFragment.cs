using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Android.Content;
using Android.Graphics;
using Android.Net;
using Android.Net.Wifi;
using Android.OS;
using Android.Support.V4.Content;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using Newtonsoft.Json;
using Fenrovo.CompactFramework;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.Runtime;
using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.UI.Controls;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.Taltedex.Presenters;
using AlertDialog = Android.App.AlertDialog;

namespace Fenrovo.Taltedex
{
    public class AboutFragment : BaseFragment<AboutPresenter>, ITabularDataControlConfigurator, IAboutView
    {
        #region Fields

        private TextView _lblVersion;
        private DataListView _listView;
        private TextView _lblPrivacyNotice;
        private TextView _lblCopyright;
        /// <summary>
        /// Cached by RowsInfo; index 0 is the module row and index 1 the feature row, which
        /// GetRowInfoIndex relies on.
        /// </summary>
        private IList<TabularDataRowInfo> _rowsInfo;

        private IList<AppLicenseInfo> _licenseInfo;

        #endregion

        #region FragmentLayoutId
        protected override int FragmentLayoutId => Resource.Layout.AboutLayout;
        #endregion

        #region Destructor

        #region OnDestroyView
        /// <summary>
        /// Handlers are removed before each label is disposed so the Java widgets stop calling back
        /// into this fragment; labels never found are skipped by the null checks.
        /// </summary>
        public override void OnDestroyView()
        {
            DisposeHelper.DisposeAndNullify(ref _listView);
            if (_lblPrivacyNotice != null)
            {
                _lblPrivacyNotice.Click -= OnPrivacyNoticeClick;
                DisposeHelper.DisposeAndNullify(ref _lblPrivacyNotice);
            }

            if (_lblCopyright != null)
            {
                _lblCopyright.Click -= OnCopyrightClick;
                DisposeHelper.DisposeAndNullify(ref _lblCopyright);
            }
            base.OnDestroyView();
        }
        #endregion

        #endregion

        private async void OnCopyrightClick(object sender, EventArgs e)
        {
            var copyrightInfo = Presenter.Disclaimer;
            if (!string.IsNullOrEmpty(copyrightInfo))
                await ShowInfoAsync(copyrightInfo);
        }

        /// <summary>
        /// Only a non-empty path reaches OpenDocumentAsync, which checks itself that the file
        /// exists.
        /// </summary>
        private async void OnPrivacyNoticeClick(object sender, EventArgs e)
        {
            var privacy = Presenter.PrivacyFilePath;
            if (!string.IsNullOrEmpty(privacy))
                await OpenDocumentAsync(privacy);
        }

        #region Methods

        #region InitializeFromArguments
        protected override void InitializeFromArguments(Bundle args)
        {
        }
        #endregion

        #region InitializeWidgets
        /// <summary>
        /// Must run before the presenter calls the IAboutView setters, since SetVersionInfo and
        /// SetLicenseInfo use _lblVersion and _listView without null checks.
        /// </summary>
        protected override void InitializeWidgets(View view)
        {
            _lblVersion = view.FindViewById<TextView>(Resource.Id.lblVersion);
            _listView = view.FindViewById<DataListView>(Resource.Id.listView);
            _listView.Configurator = this;
            _listView.FooterVisible = true;

            var footer = _listView.Footer;
            // Written once, so the wrapper is disposed right away; the format gets the device
            // serial number and device id as its two arguments.
            using (var lblSerialNumber = footer.FindViewById<TextView>(Resource.Id.lblSerialNumber))
                lblSerialNumber.SetText(string.Format(Fenrovo.Taltedex.Properties.Resources.AboutView_SerialNumber, Device.Current.SerialNumber, Device.Current.Id));

            _lblCopyright = footer.FindViewById<TextView>(Resource.Id.lblCopyright);
            _lblCopyright.Click += OnCopyrightClick;

            _lblPrivacyNotice = footer.FindViewById<TextView>(Resource.Id.lblPrivacy);
            _lblPrivacyNotice.Click += OnPrivacyNoticeClick;
        }
        #endregion

        #region OnSaveInstanceState
        /// <summary>
        /// The key is the field name, so restore must read the same nameof key; a null list writes
        /// nothing and restore then leaves the list unbound.
        /// </summary>
        public override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);
            if (_licenseInfo != null)
                outState.PutString(nameof(_licenseInfo), JsonConvert.SerializeObject(_licenseInfo));
        }
        #endregion

        #region OnRestoreInstanceState
        protected override void OnRestoreInstanceState(Bundle savedInstanceState)
        {
            base.OnRestoreInstanceState(savedInstanceState);
            var serObject = savedInstanceState.GetString(nameof(_licenseInfo), null);
            if (!string.IsNullOrEmpty(serObject))
            {
                // Rebinds here because restored data does not come back through SetLicenseInfo.
                _licenseInfo = JsonConvert.DeserializeObject<IList<AppLicenseInfo>>(serObject);

                _listView.SetDataBinding(_licenseInfo);
            }
        }
        #endregion

        #region OpenDocumentAsync
        /// <summary>
        /// Shares a local file through the package's ".fileprovider" authority with a view intent.
        /// A missing file or no app for the type shows the cannot-open message; any other error
        /// goes to HandleExceptionAsync.
        /// </summary>
        private async Task OpenDocumentAsync(string documentFullName)
        {
            try
            {
                if (System.IO.File.Exists(documentFullName))
                {
                    var file = new Java.IO.File(documentFullName);
                    file.SetReadable(true, false);
                    var uriDocument = FileProvider.GetUriForFile(Context, $"{Context.PackageName}.fileprovider", file);
                    // Text after the last dot, lower-cased: Privacy.PDF gives pdf. With no dot
                    // LastIndexOf is -1, so the whole path is taken and cleared if over four
                    // characters.
                    string extension = documentFullName.Substring(documentFullName.LastIndexOf('.') + 1).ToLower();
                    if (extension.Length > 4)
                        extension = string.Empty;

                    string mimeType = MimeTypeMap.Singleton.GetMimeTypeFromExtension(extension);
                    var intent = new Intent(Intent.ActionView);
                    intent.SetDataAndType(uriDocument, mimeType);
                    // GrantReadUriPermission is what lets the receiving app read the content URI.
                    intent.SetFlags(ActivityFlags.GrantReadUriPermission | ActivityFlags.ClearTop | ActivityFlags.ClearWhenTaskReset);
                    StartActivity(intent);
                    return;
                }
                await ShowInfoAsync(Fenrovo.Taltedex.Properties.Resources.MultimediaDocumentsView_CannotOpenDocument);
            }
            catch (ActivityNotFoundException)
            {
                await ShowInfoAsync(Fenrovo.Taltedex.Properties.Resources.MultimediaDocumentsView_CannotOpenDocument);
            }
            catch (Exception ex)
            {
                await HandleExceptionAsync(ex);
            }
        }
        #endregion

        #endregion

        #region ITabularDataControlConfigurator

        /// <summary>
        /// Built once and cached until Reset clears it; list order is the index returned by
        /// GetRowInfoIndex.
        /// </summary>
        public IList<TabularDataRowInfo> RowsInfo
        {
            get
            {
                return _rowsInfo ??
                       (_rowsInfo = new List<TabularDataRowInfo>
                       {
                           new TabularDataRowInfo(Resource.Layout.ModuleRowItemHolderLayout, typeof(ModuleRowItemHolder), itemView => new ModuleRowItemHolder(itemView)),
                           new TabularDataRowInfo(Resource.Layout.FeatureRowItemHolderLayout, typeof(FeatureRowItemHolder), itemView => new FeatureRowItemHolder(itemView)),
                       });
            }
        }
        IDictionary<string, TabularDataRowInfo> ITabularDataControlConfigurator.ExpandedRowsInfo => null;
        IList<TabularDataRowAction> ITabularDataControlConfigurator.GetRowActions(TabularDataRowInfo rowInfo) => null;
        TabularDataRowViewHolder ITabularDataControlConfigurator.CreateRowViewHolder(TabularDataRowInfo rowInfo, View rowView) => rowInfo.ViewHolderCreator?.Invoke(rowView);
        void ITabularDataControlConfigurator.Reset()
        {
            if (_rowsInfo == null)
                return;
            _rowsInfo.Clear();
            _rowsInfo = null;
        }
        SelectionMode ITabularDataControlConfigurator.SelectionMode { get; set; }
        string ITabularDataControlConfigurator.SearchText => string.Empty;
        /// <summary>
        /// Example: an AppLicenseInfo with IsFeature true gives 1 and a FeatureRowItemHolder;
        /// anything else, including a non-license item, gives 0 and a ModuleRowItemHolder.
        /// </summary>
        public int GetRowInfoIndex(int rowIndex)
        {
            if (_listView.GetItem(rowIndex) is AppLicenseInfo info && info.IsFeature)
                return 1; //FeatureRowItemHolderLayout
            return 0; //ModuleRowItemHolderLayout
        }
        IList<string> ITabularDataControlConfigurator.GetExpandedRowsKeys(int rowIndex) => null;
        #endregion

        #region IAboutView Members

        /// <summary>
        /// Null-conditional, so a call after OnDestroyView has released the label does nothing.
        /// </summary>
        public void SetCopyrightInfo(string copyright)
        {
            _lblCopyright?.SetText(copyright, false);
        }

        public void SetPrivacyNoticeInfo(string privacyNotice)
        {
            _lblPrivacyNotice?.SetText(privacyNotice, false);
        }

        public void SetVersionInfo(string version)
        {
            _lblVersion.Text = version;
        }

        public void SetLicenseInfo(IList<AppLicenseInfo> info)
        {
            _licenseInfo = info;
            _listView.SetDataBinding(_licenseInfo);
        }
        #endregion
    }
}
