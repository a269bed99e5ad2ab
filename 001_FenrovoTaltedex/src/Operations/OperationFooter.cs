/*
 * Shows operation totals in a collapsible footer: three groups of value labels (main, retail,
 * overall), two credit labels, and up to two "active total" summary lines. SetTotals fills and
 * shows or hides the value labels and then rebuilds the summary lines. Tapping a value label
 * selects it into the primary summary slot or, on non-phone devices, the secondary one, or
 * deselects it. ActiveTotalInfo and ActiveTotalExtraInfo hold the selected labels' tags, in the
 * form "Type:Key" or "InitialCredit"/"CurrentCredit". A static list of error tags decides which
 * labels are drawn in the warning colour.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Fenrovo.CompactFramework.Localization;
using Fenrovo.CompactFramework.Runtime;
using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Presenters.Operations;
using Fenrovo.Taltedex.Properties;

namespace Fenrovo.Taltedex.Operations
{
    /// <summary>
    /// LinearLayout that inflates its own child layout into itself, so the listed resource ids must
    /// exist in both the normal and the condensed layout.
    /// </summary>
    public class OperationFooter : LinearLayout
    {
        /// <summary>
        /// Tags ("Type:Key") whose last formatted total reported an error; static, so it is shared
        /// by every footer instance and survives disposal of any one of them.
        /// </summary>
        private static List<string> _errors = new List<string>();

        /// <summary>
        /// Read once from the isCondensed styled attribute; chooses which layout is inflated and
        /// cannot change afterwards.
        /// </summary>
        private readonly bool _isCondensed;
        private readonly bool _isRunningOnPhone;
        /// <summary>
        /// True while the totals grid is hidden; starts false, so the grid is expected to be
        /// visible in the inflated layout.
        /// </summary>
        private bool _isCollapsed;
        private LinearLayout _pnlGeneral;
        private TextView _lblCounter;
        private TextView _lblActiveTotal;
        private TextView _lblActiveTotalExtra;
        private Android.Support.V7.Widget.GridLayout _pnlTotals;
        private ImageButton _btnToggle;
        private TextView _lblMain;
        private TextView _lblRetail;
        private TextView _lblOverall;
        private TextView _lblQuantity;
        /// <summary>
        /// Each group dictionary maps one entry keyed by the operation type name to the group's
        /// header label, and seven total keys to value labels; the header entry is skipped when
        /// tagging, wiring clicks and filling values.
        /// </summary>
        private Dictionary<String, TextView> _mainLabels = new Dictionary<string, TextView>();
        private Dictionary<String, TextView> _retailLabels = new Dictionary<string, TextView>();
        private Dictionary<String, TextView> _overallLabels = new Dictionary<string, TextView>();
        private TextView _lblInitialCredit;
        /// <summary>
        /// Kept so the credit labels and summary lines can be rebuilt with a different colour
        /// without needing the OperationTotals again.
        /// </summary>
        private string _formattedInitialCredit;
        private TextView _lblCurrentCredit;
        private string _formattedCurrentCredit;

        protected OperationFooter(System.IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public OperationFooter(Context context) : this(context, null) { }

        public OperationFooter(Context context, IAttributeSet attrs) : this(context, attrs, 0) { }

        public OperationFooter(Context context, IAttributeSet attrs, int defStyleAttr) : this(context, attrs, defStyleAttr, 0) { }

        public OperationFooter(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
        {
            // Without attributes (code-created instance) the full layout is used.
            _isCondensed = false;
            if (attrs != null)
            {
                // The default style OperationFooter_Normal supplies isCondensed when neither the
                // attributes nor the theme set it.
                Android.Support.V7.Widget.TintTypedArray ta = Android.Support.V7.Widget.TintTypedArray.ObtainStyledAttributes(base.Context, attrs, Resource.Styleable.OperationFooter, defStyleAttr, Resource.Style.OperationFooter_Normal);
                _isCondensed = ta.GetBoolean(Resource.Styleable.OperationFooter_isCondensed, false);
                // The typed array must be recycled after reading, as the Android API requires.
                ta.Recycle();
            }

            LayoutInflater inflater = context.GetSystemService(Context.LayoutInflaterService) as LayoutInflater;
            // attachToRoot is true, so the inflated views become children of this footer and
            // FindViewById below can find them.
            inflater.Inflate(_isCondensed ? Resource.Layout.OperationFooterCondensed : Resource.Layout.OperationFooter, this, true);

            Orientation = Android.Widget.Orientation.Vertical;

            _isRunningOnPhone = Device.Current.Idiom == TargetIdiom.Phone;

            _pnlGeneral = FindViewById<LinearLayout>(Resource.Id.OperationFooter_pnlGeneral);
            _pnlGeneral.Click += new EventHandler(_pnlGeneral_Click);

            _lblCounter = FindViewById<TextView>(Resource.Id.OperationFooter_lblCounter);

            _lblActiveTotal = FindViewById<TextView>(Resource.Id.OperationFooter_lblActiveTotal);
            _lblActiveTotalExtra = FindViewById<TextView>(Resource.Id.OperationFooter_lblActiveTotalExtra);

            // Phones only get the primary summary line; OnLabelValueClick also never fills the
            // secondary slot on a phone.
            _lblActiveTotalExtra.SetVisible(!IsRunningOnPhone);

            _pnlTotals = FindViewById<Android.Support.V7.Widget.GridLayout>(Resource.Id.OperationFooter_pnlTotals);
            _btnToggle = FindViewById<ImageButton>(Resource.Id.OperationFooter_btnToggle);
            _btnToggle.Click += new EventHandler(_btnToggle_Click);

            _lblMain = FindViewById<TextView>(Resource.Id.OperationFooter_lblMain);
            _lblRetail = FindViewById<TextView>(Resource.Id.OperationFooter_lblRetail);
            _lblOverall = FindViewById<TextView>(Resource.Id.OperationFooter_lblOverall);
            _lblQuantity = FindViewById<TextView>(Resource.Id.OperationFooter_lblQuantity);

            // Dictionary.Add throws on a duplicate key, so each key appears once per group; the
            // header label is stored under the type name so it shares the group's visibility
            // handling.
            _mainLabels.Add(OperationTypes.Main.ToString(), FindViewById<TextView>(Resource.Id.OperationFooter_lblMain));
            _mainLabels.Add("ValueWithoutDiscount", FindViewById<TextView>(Resource.Id.OperationFooter_lblMainValueWithoutDiscount));
            _mainLabels.Add("DiscountValue", FindViewById<TextView>(Resource.Id.OperationFooter_lblMainDiscountValue));
            _mainLabels.Add("Value", FindViewById<TextView>(Resource.Id.OperationFooter_lblMainValue));
            _mainLabels.Add("VATValue", FindViewById<TextView>(Resource.Id.OperationFooter_lblMainVATValue));
            _mainLabels.Add("TotalValue", FindViewById<TextView>(Resource.Id.OperationFooter_lblMainTotalValue));
            _mainLabels.Add("Weight", FindViewById<TextView>(Resource.Id.OperationFooter_lblMainWeight));
            _mainLabels.Add("Quantity", FindViewById<TextView>(Resource.Id.OperationFooter_lblMainQuantity));
            // Tags must be set before any click, because OnLabelValueClick ignores labels whose
            // Tag is null.
            SetLabelsTags(ref _mainLabels, OperationTypes.Main);
            RegisterEvents(ref _mainLabels, OperationTypes.Main);

            _retailLabels.Add(OperationTypes.Retail.ToString(), FindViewById<TextView>(Resource.Id.OperationFooter_lblRetail));
            _retailLabels.Add("ValueWithoutDiscount", FindViewById<TextView>(Resource.Id.OperationFooter_lblRetailValueWithoutDiscount));
            _retailLabels.Add("DiscountValue", FindViewById<TextView>(Resource.Id.OperationFooter_lblRetailDiscountValue));
            _retailLabels.Add("Value", FindViewById<TextView>(Resource.Id.OperationFooter_lblRetailValue));
            _retailLabels.Add("VATValue", FindViewById<TextView>(Resource.Id.OperationFooter_lblRetailVATValue));
            _retailLabels.Add("TotalValue", FindViewById<TextView>(Resource.Id.OperationFooter_lblRetailTotalValue));
            _retailLabels.Add("Weight", FindViewById<TextView>(Resource.Id.OperationFooter_lblRetailWeight));
            _retailLabels.Add("Quantity", FindViewById<TextView>(Resource.Id.OperationFooter_lblRetailQuantity));
            SetLabelsTags(ref _retailLabels, OperationTypes.Retail);
            RegisterEvents(ref _retailLabels, OperationTypes.Retail);

            // The overall group uses OperationTypes.All, so its tags read "All:Key" and GetLabel
            // parses "All" back to the same dictionary.
            _overallLabels.Add(OperationTypes.All.ToString(), FindViewById<TextView>(Resource.Id.OperationFooter_lblOverall));
            _overallLabels.Add("ValueWithoutDiscount", FindViewById<TextView>(Resource.Id.OperationFooter_lblOverallValueWithoutDiscount));
            _overallLabels.Add("DiscountValue", FindViewById<TextView>(Resource.Id.OperationFooter_lblOverallDiscountValue));
            _overallLabels.Add("Value", FindViewById<TextView>(Resource.Id.OperationFooter_lblOverallValue));
            _overallLabels.Add("VATValue", FindViewById<TextView>(Resource.Id.OperationFooter_lblOverallVATValue));
            _overallLabels.Add("TotalValue", FindViewById<TextView>(Resource.Id.OperationFooter_lblOverallTotalValue));
            _overallLabels.Add("Weight", FindViewById<TextView>(Resource.Id.OperationFooter_lblOverallWeight));
            _overallLabels.Add("Quantity", FindViewById<TextView>(Resource.Id.OperationFooter_lblOverallQuantity));
            SetLabelsTags(ref _overallLabels, OperationTypes.All);
            RegisterEvents(ref _overallLabels, OperationTypes.All);

            _lblInitialCredit = FindViewById<TextView>(Resource.Id.OperationFooter_lblInitialCredit);
            // Credit labels use bare tags without a type prefix; GetLabel and GetCaption test for
            // these two names before splitting on ':'.
            _lblInitialCredit.Tag = "InitialCredit";
            _lblInitialCredit.Click += new EventHandler(OnLabelValueClick);
            _lblCurrentCredit = FindViewById<TextView>(Resource.Id.OperationFooter_lblCurrentCredit);
            _lblCurrentCredit.Tag = "CurrentCredit";
            _lblCurrentCredit.Click += new EventHandler(OnLabelValueClick);
        }

        /// <summary>
        /// Detaches click handlers before disposing each view, then lets the base dispose the
        /// layout.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                DisposeHelper.DisposeAndNullify(ref _lblCounter);
                DisposeHelper.DisposeAndNullify(ref _lblActiveTotal);
                DisposeHelper.DisposeAndNullify(ref _lblActiveTotalExtra);

                DisposeHelper.DisposeAndNullify(ref _pnlTotals);

                if (_btnToggle != null)
                {
                    // Removal with a new delegate works because delegates compare equal by target
                    // and method.
                    _btnToggle.Click -= new EventHandler(_btnToggle_Click);
                    DisposeHelper.DisposeAndNullify(ref _btnToggle);
                }

                if (_pnlGeneral != null)
                {
                    _pnlGeneral.Click -= new EventHandler(_pnlGeneral_Click);
                    DisposeHelper.DisposeAndNullify(ref _pnlGeneral);
                }

                DisposeHelper.DisposeAndNullify(ref _lblMain);
                DisposeHelper.DisposeAndNullify(ref _lblRetail);
                DisposeHelper.DisposeAndNullify(ref _lblOverall);

                // The handlers must be removed while the dictionary still holds the labels;
                // DisposeLabels then clears it.
                UnregisterEvents(ref _mainLabels, OperationTypes.Main);
                DisposeLabels(ref _mainLabels);

                UnregisterEvents(ref _retailLabels, OperationTypes.Retail);
                DisposeLabels(ref _retailLabels);

                UnregisterEvents(ref _overallLabels, OperationTypes.All);
                DisposeLabels(ref _overallLabels);

                if (_lblInitialCredit != null)
                {
                    _lblInitialCredit.Click -= new EventHandler(OnLabelValueClick);
                    DisposeHelper.DisposeAndNullify(ref _lblInitialCredit);
                }

                if (_lblCurrentCredit != null)
                {
                    _lblCurrentCredit.Click -= new EventHandler(OnLabelValueClick);
                    DisposeHelper.DisposeAndNullify(ref _lblCurrentCredit);
                }
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Tag of the label shown in the primary summary line, or null when none is selected.
        /// </summary>
        public string ActiveTotalInfo { get; set; }
        /// <summary>
        /// Tag of the label shown in the secondary summary line; UpdateActiveTotalExtra resets it
        /// to null when its label has no text.
        /// </summary>
        public string ActiveTotalExtraInfo { get; set; }

        /// <summary>
        /// Reads the child view directly, so it is only valid until Dispose.
        /// </summary>
        public string CounterText
        {
            get { return _lblCounter.Text; }
        }

        public bool IsCondensed
        {
            get { return _isCondensed; }
        }


        public bool IsRunningOnPhone
        {
            get { return _isRunningOnPhone; }
        }

        /// <summary>
        /// Setting the same value is a no-op; a change shows or hides the totals grid and swaps the
        /// chevron icon.
        /// </summary>
        public bool IsCollapsed
        {
            get { return _isCollapsed; }
            set
            {
                if (_isCollapsed != value)
                {
                    _isCollapsed = value;

                    _pnlTotals.SetVisible(!_isCollapsed);
                    UpdateToggleButton();
                }
            }
        }

        /// <summary>
        /// Writes the counter label text straight through, with no formatting of its own.
        /// </summary>
        public void SetCounterText(string text)
        {
            _lblCounter.Text = text;
        }

        /// <summary>
        /// Refreshes the whole footer from one totals snapshot; the summary lines are rebuilt last
        /// because they read the label texts set here.
        /// </summary>
        public void SetTotals(OperationTotals totals)
        {
            SetLabelsVisible(ref _mainLabels, totals.ShouldDisplayMainTotals);
            if (totals.ShouldDisplayMainTotals)
            {
                // Quantity can be hidden inside a visible group; for a hidden group the whole
                // group, Quantity included, is already gone.
                _mainLabels["Quantity"].SetVisible(totals.ShouldDisplayQuantity);
            }
            // Values are filled even for hidden groups, so the error list also tracks totals that
            // are not on screen.
            SetLabelValues(ref _mainLabels, totals, OperationTypes.Main);

            SetLabelsVisible(ref _retailLabels, totals.ShouldDisplayRetailTotals);
            if (totals.ShouldDisplayRetailTotals)
            {
                _retailLabels["Quantity"].SetVisible(totals.ShouldDisplayQuantity);
            }
            SetLabelValues(ref _retailLabels, totals, OperationTypes.Retail);

            SetLabelsVisible(ref _overallLabels, totals.ShouldDisplayOverallTotals);
            if (totals.ShouldDisplayOverallTotals)
            {
                _overallLabels["Quantity"].SetVisible(totals.ShouldDisplayQuantity);
            }
            SetLabelValues(ref _overallLabels, totals, OperationTypes.All);

            // _lblQuantity is not in any group dictionary, so its visibility is set separately.
            _lblQuantity.Visibility = totals.ShouldDisplayQuantity ? ViewStates.Visible : ViewStates.Gone;

            // Overrides what SetLabelsVisible set for the three header labels: headers appear only
            // when the overall group is shown. GetCaption then adds a type suffix only in that
            // case.
            _lblMain.Visibility = _lblRetail.Visibility = _lblOverall.Visibility = totals.ShouldDisplayOverallTotals ? ViewStates.Visible : ViewStates.Gone;

            // Stored before the credit labels and summary lines are built, since
            // UpdateInitialCredit and UpdateCurrentCredit read these fields.
            _formattedInitialCredit = totals.FormattedInitialCredit;
            _formattedCurrentCredit = totals.FormattedCurrentCredit;

            // Plain caption-newline-value text; if a credit is active, UpdateActiveTotal below
            // redraws it with the primary colour.
            _lblInitialCredit.SetText(UIHelper.BuildLabelText(Properties.Resources.OperationView_InitialCredit, _formattedInitialCredit, Environment.NewLine));
            _lblCurrentCredit.SetText(UIHelper.BuildLabelText(Properties.Resources.OperationView_CurrentCredit, _formattedCurrentCredit, Environment.NewLine));

            // Must run after the label texts are set: the summary lines are cleared when the
            // selected label's text is empty.
            UpdateActiveTotal();
            UpdateActiveTotalExtra();
        }

        #region Private methods

        /// <summary>
        /// Attaches OnLabelValueClick to the seven value labels of a group, leaving its header
        /// label unclickable.
        /// </summary>
        private void RegisterEvents(ref Dictionary<string, TextView> labels, OperationTypes operationType)
        {
            foreach (var op in labels)
            {
                if (op.Key != operationType.ToString())
                {
                    op.Value.Click += new EventHandler(OnLabelValueClick);
                }
            }
        }

        /// <summary>
        /// Mirror of RegisterEvents; must skip the same header entry so removals match the
        /// additions.
        /// </summary>
        private void UnregisterEvents(ref Dictionary<string, TextView> labels, OperationTypes operationType)
        {
            foreach (var op in labels)
            {
                if (op.Key != operationType.ToString())
                {
                    op.Value.Click -= new EventHandler(OnLabelValueClick);
                }
            }
        }

        /// <summary>
        /// Maps a tag back to its label: credit names first, case-insensitively, then "Type:Key".
        /// Returns null for null, empty, unsplittable or unknown keys; e.g. "retail:Value" resolves
        /// to _retailLabels["Value"].
        /// </summary>
        private TextView GetLabel(string totalInfo)
        {
            if (String.IsNullOrEmpty(totalInfo))
            {
                return null;
            }

            if (String.Compare(totalInfo, "InitialCredit", StringComparison.OrdinalIgnoreCase) == 0)
            {
                return _lblInitialCredit;
            }
            else if (String.Compare(totalInfo, "CurrentCredit", StringComparison.OrdinalIgnoreCase) == 0)
            {
                return _lblCurrentCredit;
            }

            // A tag with no ':' or more than one ':' gives a length other than two and falls
            // through to null.
            string[] totals = totalInfo.Split(':');
            if (totals.Length == 2)
            {
                // Enum.Parse ignores case here but throws ArgumentException if the prefix names no
                // OperationTypes member.
                OperationTypes opType = (OperationTypes)Enum.Parse(typeof(OperationTypes), totals[0], true);
                string key = totals[1];
                TextView lbl;
                switch (opType)
                {
                    case OperationTypes.Main:
                        if (_mainLabels.TryGetValue(key, out lbl))
                        {
                            return lbl;
                        }
                        break;
                    case OperationTypes.Retail:
                        if (_retailLabels.TryGetValue(key, out lbl))
                        {
                            return lbl;
                        }
                        break;
                    case OperationTypes.All:
                        if (_overallLabels.TryGetValue(key, out lbl))
                        {
                            return lbl;
                        }
                        break;
                }
            }

            return null;
        }

        /// <summary>
        /// Builds the summary caption: the key's caption, plus the lowercased group caption in
        /// parentheses when the header labels are visible. For example, "Main:Weight" gives the
        /// Weight caption followed by " (" + lowercased Main caption + ")". An unknown key gives
        /// null.
        /// </summary>
        private string GetCaption(string totalInfo)
        {
            if (String.IsNullOrEmpty(totalInfo))
            {
                return null;
            }

            if (String.Compare(totalInfo, "InitialCredit", StringComparison.OrdinalIgnoreCase) == 0)
            {
                return Properties.Resources.OperationView_InitialCredit;
            }
            else if (String.Compare(totalInfo, "CurrentCredit", StringComparison.OrdinalIgnoreCase) == 0)
            {
                return Properties.Resources.OperationView_CurrentCredit;
            }

            string caption = null;
            string[] totals = totalInfo.Split(':');
            if (totals.Length == 2)
            {
                switch (totals[1])
                {
                    case "ValueWithoutDiscount":
                        caption = Properties.Resources.OperationView_InitialValue;
                        break;
                    case "DiscountValue":
                        caption = Properties.Resources.CommonTexts_DiscountValue;
                        break;
                    case "Value":
                        caption = Properties.Resources.CommonTexts_Value;
                        break;
                    case "VATValue":
                        caption = Properties.Resources.CommonTexts_VATValue;
                        break;
                    case "TotalValue":
                        caption = Properties.Resources.CommonTexts_TotalValue;
                        break;
                    case "Weight":
                        caption = Properties.Resources.CommonTexts_Weight;
                        break;
                    case "Quantity":
                        caption = Properties.Resources.CommonTexts_Quantity;
                        break;
                }

                // _lblOverall is visible only when SetTotals showed the overall group, which is
                // when all three headers show and captions would otherwise be ambiguous.
                if (_lblOverall.Visibility == ViewStates.Visible)
                {
                    string opTypeCaption = null;
                    OperationTypes opType = (OperationTypes)Enum.Parse(typeof(OperationTypes), totals[0], true);
                    switch (opType)
                    {
                        case OperationTypes.Main:
                            opTypeCaption = Properties.Resources.OperationView_Main.ToLower();
                            break;
                        case OperationTypes.Retail:
                            opTypeCaption = Properties.Resources.OperationView_Retail.ToLower();
                            break;
                        case OperationTypes.All:
                            opTypeCaption = Properties.Resources.OperationView_Overall.ToLower();
                            break;
                    }
                    // With an unknown key, caption is still null and string concatenation treats
                    // it as empty, so only the suffix remains.
                    caption += " (" + opTypeCaption + ")";
                }
            }

            return caption;
        }

        /// <summary>
        /// Rebuilds the primary summary line from the selected label and highlights that label in
        /// the primary colour. A warning colour is used instead if its tag is in the error list.
        /// </summary>
        private void UpdateActiveTotal()
        {
            TextView lbl = GetLabel(ActiveTotalInfo);

            // No selection, an unknown tag or an empty value all clear the line but leave
            // ActiveTotalInfo as it is.
            if (!String.IsNullOrEmpty(lbl?.Text))
            {
                // These case labels match exact casing only; a differently cased credit tag
                // resolves in GetLabel but falls to the default branch.
                switch (ActiveTotalInfo)
                {
                    case "InitialCredit":
                        UpdateInitialCredit(UIHelper.PrimaryColor);
                        _lblActiveTotal.SetText(UIHelper.BuildLabelText(GetCaption(ActiveTotalInfo), UIHelper.TextColorDisabled, _formattedInitialCredit, UIHelper.PrimaryColor, " "));
                        break;
                    case "CurrentCredit":
                        UpdateCurrentCredit(UIHelper.PrimaryColor);
                        _lblActiveTotal.SetText(UIHelper.BuildLabelText(GetCaption(ActiveTotalInfo), UIHelper.TextColorDisabled, _formattedCurrentCredit, UIHelper.PrimaryColor, " "));
                        break;
                    default:
                        // Value labels are highlighted in place (bold plus colour);
                        // OnLabelValueClick restores normal style when they are deselected or
                        // replaced.
                        lbl.SetTextColor(_errors.Contains(lbl.Tag.ToString()) ? UIHelper.WarningColor : UIHelper.PrimaryColor);
                        lbl.SetTypeface(null, TypefaceStyle.Bold);
                        _lblActiveTotal.SetText(UIHelper.BuildLabelText(GetCaption(ActiveTotalInfo), UIHelper.TextColorDisabled, lbl.Text, _errors.Contains(lbl.Tag.ToString()) ? UIHelper.WarningColor : UIHelper.PrimaryColor, " "));
                        break;
                }
            }
            else
            {
                _lblActiveTotal.Text = null;
            }
        }

        /// <summary>
        /// Same as UpdateActiveTotal but for the secondary line, which stays hidden on phones.
        /// </summary>
        private void UpdateActiveTotalExtra()
        {
            TextView lbl = GetLabel(ActiveTotalExtraInfo);

            if (!String.IsNullOrEmpty(lbl?.Text))
            {
                switch (ActiveTotalExtraInfo)
                {
                    case "InitialCredit":
                        UpdateInitialCredit(UIHelper.PrimaryColor);
                        _lblActiveTotalExtra.SetText(UIHelper.BuildLabelText(GetCaption(ActiveTotalExtraInfo), UIHelper.TextColorDisabled, _formattedInitialCredit, UIHelper.PrimaryColor, " "));
                        break;
                    case "CurrentCredit":
                        UpdateCurrentCredit(UIHelper.PrimaryColor);
                        _lblActiveTotalExtra.SetText(UIHelper.BuildLabelText(GetCaption(ActiveTotalExtraInfo), UIHelper.TextColorDisabled, _formattedCurrentCredit, UIHelper.PrimaryColor, " "));
                        break;
                    default:
                        lbl.SetTextColor(_errors.Contains(lbl.Tag.ToString()) ? UIHelper.WarningColor : UIHelper.PrimaryColor);
                        lbl.SetTypeface(null, TypefaceStyle.Bold);
                        _lblActiveTotalExtra.SetText(UIHelper.BuildLabelText(GetCaption(ActiveTotalExtraInfo), UIHelper.TextColorDisabled, lbl.Text, _errors.Contains(lbl.Tag.ToString()) ? UIHelper.WarningColor : UIHelper.PrimaryColor, " "));
                        break;
                }
            }
            else
            {
                // Unlike the primary slot, an empty or unresolvable secondary selection is
                // dropped, freeing the slot for the next tap.
                _lblActiveTotalExtra.Text = ActiveTotalExtraInfo = null;
            }
        }

        /// <summary>
        /// Redraws the credit label with a dimmed caption and the value in the given colour; used
        /// to highlight (primary colour) or unhighlight (normal text colour).
        /// </summary>
        private void UpdateInitialCredit(Color textColor)
        {
            _lblInitialCredit.SetText(UIHelper.BuildLabelText(Properties.Resources.OperationView_InitialCredit, UIHelper.TextColorDisabled, _formattedInitialCredit, textColor, Environment.NewLine));
        }

        private void UpdateCurrentCredit(Color textColor)
        {
            _lblCurrentCredit.SetText(UIHelper.BuildLabelText(Properties.Resources.OperationView_CurrentCredit, UIHelper.TextColorDisabled, _formattedCurrentCredit, textColor, Environment.NewLine));
        }

        /// <summary>
        /// Chevron right while collapsed, down while expanded.
        /// </summary>
        private void UpdateToggleButton()
        {
            _btnToggle.SetImageResource(ResourceHelper.GetDrawableID(IsCollapsed ? "ChevronRight" : "ChevronDown", base.Context, true));
        }

        /// <summary>
        /// Fills each value label through OperationTotals.GetFormattedTotal and keeps _errors in
        /// step. A tag is added when the total reports an error and removed when it no longer does,
        /// so the list never holds duplicates. The colour set here also resets any earlier
        /// highlight, which UpdateActiveTotal reapplies.
        /// </summary>
        private static void SetLabelValues(ref Dictionary<string, TextView> labels, OperationTotals totals, OperationTypes operationType)
        {
            foreach (var label in labels)
            {
                if (label.Key != operationType.ToString())
                {
                    TextView lbl = label.Value;
                    bool isError;
                    lbl.Text = totals.GetFormattedTotal(label.Key, operationType, out isError);
                    string lblTag = operationType.ToString() + ":" + label.Key;
                    if (isError && !_errors.Contains(lblTag)) _errors.Add(lblTag);
                    if (!isError && _errors.Contains(lblTag)) _errors.Remove(lblTag);
                    lbl.SetTextColor(isError ? UIHelper.WarningColor : UIHelper.TextColor);
                }
            }
        }

        /// <summary>
        /// Applies to the header entry too; SetTotals overrides header visibility afterwards.
        /// </summary>
        private static void SetLabelsVisible(ref Dictionary<string, TextView> labels, bool visible)
        {
            foreach (var label in labels)
            {
                label.Value.SetVisible(visible);
            }
        }

        /// <summary>
        /// Builds "Type:Key" tags such as "Retail:VATValue", the same format GetLabel parses and
        /// SetLabelValues stores in _errors.
        /// </summary>
        private static void SetLabelsTags(ref Dictionary<string, TextView> labels, OperationTypes operationType)
        {
            foreach (var op in labels)
            {
                if (op.Key != operationType.ToString())
                {
                    op.Value.Tag = operationType.ToString() + ":" + op.Key;
                }
            }
        }

        /// <summary>
        /// Disposes every label, the header included, through a local copy so the dictionary
        /// entries are not written during enumeration. It then empties the dictionary.
        /// </summary>
        private static void DisposeLabels(ref Dictionary<string, TextView> labels)
        {
            foreach (var op in labels)
            {
                TextView lbl = op.Value;
                DisposeHelper.DisposeAndNullify(ref lbl);
            }
            // After clearing, later calls on the group (SetTotals, GetLabel) find no labels.
            labels.Clear();
        }
        #endregion

        #region Event handlers

        /// <summary>
        /// Tapping the header row toggles the grid like the chevron button does. It flips the flag
        /// directly instead of going through IsCollapsed, so the flag must match the grid's real
        /// visibility.
        /// </summary>
        private void _pnlGeneral_Click(object sender, EventArgs e)
        {
            _pnlTotals.ToggleVisibility();
            _isCollapsed = !_isCollapsed;

            UpdateToggleButton();
        }

        /// <summary>
        /// Same toggle as _pnlGeneral_Click; both must stay identical or the flag and chevron get
        /// out of step.
        /// </summary>
        private void _btnToggle_Click(object sender, EventArgs e)
        {
            _pnlTotals.ToggleVisibility();
            _isCollapsed = !_isCollapsed;

            UpdateToggleButton();
        }

        /// <summary>
        /// Selection logic for tapped values. Tapping the primary or secondary label deselects it
        /// and restores its normal look. Otherwise the tag fills the empty primary slot, then the
        /// empty secondary slot (non-phone only). When both are taken it replaces the primary
        /// selection after unhighlighting the old primary label.
        /// </summary>
        private void OnLabelValueClick(object sender, EventArgs eventArgs)
        {
            TextView lbl = sender as TextView;
            // Header labels have no tag and no handler, so only tagged value and credit labels get
            // through.
            if (lbl?.Tag != null)
            {
                string tag = Convert.ToString(lbl.Tag);
                if (tag == ActiveTotalInfo)
                {
                    lbl.SetTextColor(_errors.Contains(lbl.Tag.ToString()) ? UIHelper.WarningColor : UIHelper.TextColor);
                    lbl.SetTypeface(null, TypefaceStyle.Normal);
                    ActiveTotalInfo = null;
                }
                else if (tag == ActiveTotalExtraInfo)
                {
                    lbl.SetTextColor(_errors.Contains(lbl.Tag.ToString()) ? UIHelper.WarningColor : UIHelper.TextColor);
                    lbl.SetTypeface(null, TypefaceStyle.Normal);
                    ActiveTotalExtraInfo = null;
                }
                else
                {
                    // A deselected primary slot is filled again before the secondary one; the
                    // existing secondary choice stays.
                    if (ActiveTotalInfo == null)
                    {
                        ActiveTotalInfo = tag;
                    }
                    else if (ActiveTotalExtraInfo == null && !IsRunningOnPhone)
                    {
                        ActiveTotalExtraInfo = tag;
                    }
                    else
                    {
                        // On a phone this branch runs whenever a primary is set, because the
                        // secondary slot is never offered there.
                        TextView activeLbl = GetLabel(ActiveTotalInfo);
                        if (activeLbl != null)
                        {
                            switch (ActiveTotalInfo)
                            {
                                case "InitialCredit":
                                    UpdateInitialCredit(UIHelper.TextColor);
                                    break;
                                case "CurrentCredit":
                                    UpdateCurrentCredit(UIHelper.TextColor);
                                    break;
                                default:
                                    activeLbl.SetTextColor(_errors.Contains(activeLbl.Tag.ToString()) ? UIHelper.WarningColor : UIHelper.TextColor);
                                    activeLbl.SetTypeface(null, TypefaceStyle.Normal);
                                    break;
                            }
                        }

                        // Only the primary selection is replaced; the secondary one, if any, is
                        // kept.
                        ActiveTotalInfo = tag;
                    }
                }

                // Both lines are rebuilt so the newly selected label gets highlighted and a
                // cleared slot gets emptied.
                UpdateActiveTotal();
                UpdateActiveTotalExtra();
            }
        }

        #endregion
    }
}
