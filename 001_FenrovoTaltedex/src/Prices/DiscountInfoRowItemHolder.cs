/*
 * Renders one discount as a selectable row in a list. The row shows the discount's name, its info,
 * its formatted amount and an expandable panel that describes each level: its condition, an
 * optional extra condition and its bonus. The presenter is held through a weak reference and is
 * cast to IDiscountsHolder whenever the row needs discount logic. The checkbox sends usage changes
 * to the presenter and then redraws the selection state. The edit button runs the presenter's
 * bonus editor while the view lock is held. InitializeViews subscribes the two button handlers,
 * and Dispose unsubscribes them before it releases the views.
 */
namespace Fenrovo.Taltedex.Prices
{
    using Fenrovo.CompactFramework;
    using Fenrovo.CompactFramework.Presentation;
    using Fenrovo.CompactFramework.UI;
    using Fenrovo.CompactFramework.UI.Controls;
    using Fenrovo.CompactFramework.Utils;
    using Fenrovo.Taltedex.Business.Common;
    using Fenrovo.Taltedex.Business.Model;
    using Fenrovo.Taltedex.Business.Model.Documents;
    using Fenrovo.Taltedex.Business.Model.Prices;
    using Fenrovo.Taltedex.Presenters.Operations;
    using Fenrovo.Taltedex.Presenters.Prices;
    using Android.Views;
    using Android.Widget;
    using System.Linq;
    using System.Threading.Tasks;
    using Android.Util;

    internal class DiscountInfoRowItemHolder :
        DataListRowItemViewHolder<DiscountInfoRowItem>
    {
        /// <summary>
        /// Weak, so a recycled or cached row does not keep the presenter alive; Presenter yields
        /// null once the target is collected.
        /// </summary>
        private readonly System.WeakReference<IViewPresenter> _presenterRef;
        private LinearLayout _pnlDetails;
        private SpannedTextView _lblDetails;

        private LinearLayout _pnlInfo;
        private ImageButton _btnInfo;
        private ImageButton _btnEditBonus;
        private TextView _lblCondition;
        private TextView _lblBonus;

        /// <summary>
        /// Defaults to true, so rows built through the Java-handle constructor show their checkbox.
        /// </summary>
        private readonly bool _allowSelect = true;

        /// <summary>
        /// Runtime re-creation path: _presenterRef stays null here, so Presenter returns null and
        /// every presenter-dependent branch is skipped.
        /// </summary>
        public DiscountInfoRowItemHolder(System.IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public DiscountInfoRowItemHolder(
            View itemView, IViewPresenter presenter, bool allowSelect = true)
            : base(itemView)
        {
            _presenterRef = new System.WeakReference<IViewPresenter>(presenter);
            _allowSelect = allowSelect;
        }

        /// <summary>
        /// Null-tolerant accessor: returns null both when no reference was stored and when the
        /// presenter has been collected.
        /// </summary>
        protected IViewPresenter Presenter => (_presenterRef != null && _presenterRef.TryGetTarget(out IViewPresenter presenter)) ? presenter : null;

        public override void InitializeViews()
        {
            base.InitializeViews();

            _pnlDetails = ItemView.FindViewById<LinearLayout>(Resource.Id.pnlDetails);
            _lblDetails = ItemView.FindViewById<SpannedTextView>(Resource.Id.lblDetails);

            _pnlInfo = ItemView.FindViewById<LinearLayout>(Resource.Id.pnlInfo);
            
            _btnInfo = ItemView.FindViewById<ImageButton>(Resource.Id.btnInfo);
            // Subscribed here and unsubscribed in Dispose; the two must stay paired so a disposed
            // row leaves no handler on the button.
            _btnInfo.Click += _btnInfo_Click;

            _lblCondition = ItemView.FindViewById<TextView>(Resource.Id.lblCondition);
            _lblBonus = ItemView.FindViewById<TextView>(Resource.Id.lblBonus);
            _btnEditBonus = ItemView.FindViewById<ImageButton>(Resource.Id.btnEditBonus);
            _btnEditBonus.Click += _btnEditBonus_Click;

            // Hides the row's selection checkbox entirely when the row was created with
            // allowSelect false.
            CheckBoxWidget.SetVisible(_allowSelect);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                DisposeHelper.DisposeAndNullify(ref _pnlDetails);
                DisposeHelper.DisposeAndNullify(ref _lblDetails);

                DisposeHelper.DisposeAndNullify(ref _pnlInfo);

                // The null check guards rows disposed before InitializeViews ran, when the buttons
                // were never looked up.
                if (_btnInfo != null)
                {
                    _btnInfo.Click -= _btnInfo_Click;
                    DisposeHelper.DisposeAndNullify(ref _btnInfo);
                }

                DisposeHelper.DisposeAndNullify(ref _lblCondition);
                DisposeHelper.DisposeAndNullify(ref _lblBonus);
                if (_btnEditBonus != null)
                {
                    _btnEditBonus.Click -= _btnEditBonus_Click;
                    DisposeHelper.DisposeAndNullify(ref _btnEditBonus);
                }
            }

            base.Dispose(disposing);
        }

        protected override void OnUpdate(DiscountInfoRowItem item, bool isExpanded, string highlightedText)
        {
            // The checkbox reflects the business object's IsActive flag rather than any state kept
            // in the row.
            UpdateSelection(item, item.BusinessObject.IsActive);
            
            Text1Widget.Text = item.Name;
            Text2Widget.Text = item.Info;
            SetIcon(item.Image, asTransparent: false);
            // The info button's icon depends on whether the item is flagged as extended.
            _btnInfo.SetImageResource(item.IsExtended ? Resource.Drawable.hardwarebattery_0 : Resource.Drawable.ic_more_vert_white);

            // Invisible rather than Gone keeps the amount's layout space, so rows stay aligned
            // whether or not the discount is used.
            Info1Widget.Visibility = (item.Used) ? ViewStates.Visible : ViewStates.Invisible;
            Info1Widget.Text = item.FormattedDiscount;

            RenderDiscountDetails(item);

            // Any applied result other than None highlights the amount and fills the
            // condition/bonus panel; otherwise the amount is greyed, the labels are emptied and
            // the panel is hidden.
            if (item.AppliedDiscountResult != AppliedDiscountResult.None)
            {
                Info1Widget.SetTextColor(UIHelper.PrimaryColor);
                _lblCondition.Text = item.Condition;
                _lblBonus.Text = item.Bonus;

                // The bonus can only be edited when the item is modifiable; the second argument is
                // passed through to SetVisible unchanged.
                _btnEditBonus.SetVisible(item.IsModifiable, false);
                _pnlInfo.SetVisible(true);
            }
            else
            {
                Info1Widget.SetTextColor(UIHelper.TextColorDisabled);
                _lblCondition.Text = _lblBonus.Text = string.Empty;

                _pnlInfo.SetVisible(false);
            }
        }

        protected override async Task HandleSelectionChangedAsync()
        {
            if (BindedItem is DiscountInfoRowItem discountItem &&
                Presenter is IDiscountsHolder discountPresenter)
            {
                // The presenter update is awaited before redrawing, so the checkbox shows the
                // state the presenter settled on (it may have refused or changed the activation).
                await discountPresenter.UpdateDiscountUsageAsync(discountItem);
                UpdateSelection(discountItem, discountItem.BusinessObject.IsActive);
            }
        }

        private void RenderDiscountDetails(DiscountInfoRowItem discountItem)
        {
            // Regions are cleared first because holders are reused across items; without this,
            // levels from a previous item would accumulate.
            _lblDetails.Regions.Clear();
            _lblDetails.Regions.Add(new Region(Properties.Resources.OperationsView_DiscountLevels));

            // When the view is a product view, only levels that apply to that product are listed;
            // with no product (or no presenter), every level is shown.
            int? productId = (Presenter?.View as IOperationProductView)?.ProductID;

            // Level numbers count only the levels that are shown, in Position order. Example:
            // positions 1, 3 and 5 with position 3 not eligible for the product are labelled 1 and
            // 2.
            byte level = 1;
            foreach (var detail in discountItem.BusinessObject.Details.OrderBy(x => x.Position))
            {
                if (!productId.HasValue || detail.IsEligibleFor(productId.Value))
                {

                    _lblDetails.Regions.Add(Region.NewLine);

                    // For a used discount, each level gets a leading icon: one image when a result
                    // was applied and another when the result is None.
                    if (discountItem.Used)
                    {
                        _lblDetails.Regions.Add(new Region(" ")
                        {
                            ImageResourceID = (discountItem.AppliedDiscountResult != AppliedDiscountResult.None) ?
                                Resource.Drawable.hardwaresecurity_white : Resource.Drawable.action_cancel_white
                        });
                    }

                    // The post-increment numbers this level and advances the counter for the next
                    // shown level.
                    _lblDetails.Regions.Add(new Region(string.Format("{0}.  ", level++)) // "{0}.  "
                    {
                        Indentation = 1,
                        TypefaceStyle = Android.Graphics.TypefaceStyle.Bold
                    });

                    // Condition

                    _lblDetails.Regions.Add(new Region(Properties.Resources.OperationsView_DiscountConditionPrefix + " ")
                    {
                        ForeColor = UIHelper.TextColorDisabled
                    });

                    switch (detail.ConditionType)
                    {
                        case DiscountConditionType.Value:
                            // A value condition is shown as currency and reads Condition.Value; a
                            // quantity condition passes Condition to the format string as it is.
                            _lblDetails.Regions.Add(new Region(string.Format(Properties.Resources.OperationsView_DiscountConditionValue, (Utilities.FormatCurrencyValue(detail.Condition.Value))))
                            {
                                ForeColor = UIHelper.PrimaryColor
                            });
                            break;
                        case DiscountConditionType.Quantity:
                            _lblDetails.Regions.Add(new Region(string.Format(Properties.Resources.OperationsView_DiscountConditionQuantity, detail.Condition))
                            {
                                ForeColor = UIHelper.PrimaryColor
                            });
                            break;
                    }

                    // Extra condition

                    if (detail.HasExtraCondition)
                    {
                        _lblDetails.Regions.Add(new Region(" " + Properties.Resources.OperationsView_DiscountExtraConditionPrefix + " ")
                        {
                            ForeColor = UIHelper.TextColorDisabled
                        });

                        switch (detail.ExtraConditionType)
                        {
                            case DiscountConditionType.Value:
                                // A missing extra condition value is shown as a formatted zero
                                // amount.
                                _lblDetails.Regions.Add(new Region(string.Format(Properties.Resources.OperationsView_DiscountConditionValue, Utilities.FormatCurrencyValue(detail.ExtraCondition ?? decimal.Zero)))
                                {
                                    ForeColor = UIHelper.PrimaryColor
                                });
                                break;
                            case DiscountConditionType.Quantity:
                                _lblDetails.Regions.Add(new Region(string.Format(Properties.Resources.OperationsView_DiscountConditionQuantity, detail.ExtraCondition))
                                {
                                    ForeColor = UIHelper.PrimaryColor
                                });
                                break;
                        }

                        // A comma closes the extra condition before the bonus text follows.
                        _lblDetails.Regions.Add(new Region(",")); // ","
                    }

                    // Bonus

                    _lblDetails.Regions.Add(new Region(" " + Properties.Resources.OperationsView_DiscountBonusPrefix + " ")
                    {
                        ForeColor = UIHelper.TextColorDisabled
                    });

                    // These stay null unless the bonus type sets them; a null or empty min or max
                    // suppresses the modifiable-range text below.
                    string modifyMin = null, modifyMax = null, modifyLast = null;
                    switch (detail.BonusType)
                    {
                        case DiscountBonusType.Percent:
                            _lblDetails.Regions.Add(new Region(string.Format(Properties.Resources.OperationsView_DiscountBonusPercent, Utilities.FormatPercentValue(detail.Bonus)))
                            {
                                ForeColor = UIHelper.PrimaryColor
                            });
                            modifyMin = detail.MinBonus.HasValue ? Utilities.FormatPercentValue(detail.MinBonus.Value) : null;
                            modifyMax = detail.MaxBonus.HasValue ? Utilities.FormatPercentValue(detail.MaxBonus.Value) : null;
                            modifyLast = detail.LastBonus.HasValue ? Utilities.FormatPercentValue(detail.LastBonus.Value) : null;
                            break;
                        case DiscountBonusType.Value:
                            _lblDetails.Regions.Add(new Region(string.Format(Properties.Resources.OperationsView_DiscountBonusValue, Utilities.FormatCurrencyValue(detail.Bonus)))
                            {
                                ForeColor = UIHelper.PrimaryColor
                            });
                            modifyMin = detail.MinBonus.HasValue ? Utilities.FormatCurrencyValue(detail.MinBonus.Value) : null;
                            modifyMax = detail.MaxBonus.HasValue ? Utilities.FormatCurrencyValue(detail.MaxBonus.Value) : null;
                            modifyLast = detail.LastBonus.HasValue ? Utilities.FormatCurrencyValue(detail.LastBonus.Value) : null;
                            break;
                        case DiscountBonusType.Quantity:
                            _lblDetails.Regions.Add(new Region(string.Format(Properties.Resources.OperationsView_DiscountBonusQuantity, detail.Bonus))
                            {
                                ForeColor = UIHelper.PrimaryColor
                            });
                            // Convert.ToString of a null boxed value returns an empty string,
                            // which the IsNullOrEmpty check below treats the same as null.
                            modifyMin = System.Convert.ToString(detail.MinBonus);
                            modifyMax = System.Convert.ToString(detail.MaxBonus);
                            modifyLast = System.Convert.ToString(detail.LastBonus);
                            break;
                    }

                    // The range is only described when both bounds exist; a single bound on its
                    // own prints nothing.
                    if (!string.IsNullOrEmpty(modifyMin) && !string.IsNullOrEmpty(modifyMax))
                    {
                        // When the presenter disallows derogation the last bonus is dropped, so
                        // the plain min–max text is used; if the presenter is not an
                        // IDiscountsHolder, the last bonus is kept.
                        if (Presenter is IDiscountsHolder presenter && !presenter.AllowDiscountsDerogation)
                        {
                            modifyLast = null;
                        }

                        // Example: min 5%, max 20% and no last bonus give the two-argument text;
                        // with last 10% and derogation allowed, the three-argument text gets the
                        // order min, last, max.
                        string modifyText = string.IsNullOrEmpty(modifyLast) ?
                            string.Format(Properties.Resources.OperationsView_DiscountBonusModifiable, modifyMin, modifyMax) :
                            string.Format(Properties.Resources.OperationsView_DiscountBonusModifiableDerogation, modifyMin, modifyLast, modifyMax);
                        _lblDetails.Regions.Add(new Region(" " + modifyText)
                        {
                            ForeColor = UIHelper.TextColorDisabled
                        });
                    }
                }
            }

            // Rendering happens once, after every region is added, so the label is laid out from
            // the complete list.
            _lblDetails.Render();
        }

        private void _btnInfo_Click(object sender, System.EventArgs e)
        {
            // Shows or hides the level details panel on each tap.
            _pnlDetails.ToggleVisibility(false, false, false);
        }

        private async void _btnEditBonus_Click(object sender, System.EventArgs e)
        {
            // If the view lock is already held, for example by another edit in progress, the tap
            // is ignored.
            if (!Presenter.AquireViewLock(true))
            {
                return;
            }

            try
            {
                if (BindedItem is DiscountInfoRowItem discountItem &&
                    Presenter is IDiscountsHolder discountPresenter)
                {
                    await discountPresenter.EditDiscountBonusAsync(discountItem);
                }
            }
            catch (System.Exception ex)
            {
                // Failures from the async edit are passed to the view's handler, because an async
                // void handler has no caller to receive them.
                await ((IPresentationView)Presenter.View).HandleExceptionAsync(ex);
            }
            finally
            {
                // Released in finally, so the lock is freed after both success and failure.
                Presenter.ReleaseViewLock();
            }
        }
    }
}
