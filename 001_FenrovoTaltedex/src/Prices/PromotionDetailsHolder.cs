/*
 * Binds one expanded promotion row to a card view with property and comment labels, a quantity
 * picker, and two spanned text views whose regions list the promotion's conditions and bonus
 * groups. InitializeViews must run before OnUpdate, because it looks up the views and attaches the
 * handlers that Dispose later detaches. OnUpdate refills every view from the row item and rebuilds
 * both region lists. Region clicks and quantity changes go to the presenter, which is reached
 * through a weak reference. Both click handlers take the presenter's view lock first and release
 * it in a finally block.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.Content;
using Android.Graphics;
using Android.Text.Method;
using Android.Text.Style;
using Android.Views;
using Android.Widget;
using Fenrovo.CompactFramework.Media;
using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.UI.Controls;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Model.Prices;
using Fenrovo.Taltedex.Presenters.Prices;
using Region = Fenrovo.CompactFramework.UI.Controls.Region;
using NumberPicker = Fenrovo.CompactFramework.UI.Controls.NumberPicker;

namespace Fenrovo.Taltedex.Prices
{
  class PromotionDetailsHolder : RowItemExpandedViewHolder<PromotionInfoRowItem>
  {
    #region Constructors

    public PromotionDetailsHolder(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
    {
    }

    public PromotionDetailsHolder(View itemView, IPromotionsHolder promotionsHolder)
      : base(itemView)
    {
      // A weak reference, so this holder does not keep the presenter alive; Presenter returns null
      // once the target has been collected.
      _promotionsHolderRef = new WeakReference<IPromotionsHolder>(promotionsHolder);
    }

    #endregion

    #region Private fields

    private readonly WeakReference<IPromotionsHolder> _promotionsHolderRef;
    private TextView _lblProperties;
    private TextView _lblComment;
    private NumberPicker _txtQuantity;
    private SpannedTextView _lblConditions;
    private SpannedTextView _lblBonuses;

    #endregion

    #region Public properties

    protected IPromotionsHolder Presenter
    {
      get
      {
        IPromotionsHolder promotionsHolder;
        if (_promotionsHolderRef.TryGetTarget(out promotionsHolder))
          return promotionsHolder;

        return null;
      }
    }

    #endregion

    #region Public methods

    public override void InitializeViews()
    {
      // Card background with a white fill, the ternary colour for its border or accent, and a
      // value of 4 passed to ImageHelper.
      ItemView.Background = ImageHelper.CreateCardBackground(ItemView.Context, Color.White, UIHelper.TernaryColor, 4);

      _lblProperties = ItemView.FindViewById<TextView>(Resource.Id.Item_Line1);
      _lblComment = ItemView.FindViewById<TextView>(Resource.Id.Item_Line2);

      _txtQuantity = ItemView.FindViewById<NumberPicker>(Resource.Id.Item_Line3);
      _txtQuantity.Caption = Properties.Resources.CommonTexts_Quantity;
      // The picker accepts 1 through 5000; the handlers below fall back to 1 when its Value is
      // null.
      _txtQuantity.SetRange(decimal.One, 5000);
      _txtQuantity.ValueChanged += _txtQuantity_ValueChanged;

      _lblConditions = ItemView.FindViewById<SpannedTextView>(Resource.Id.Item_Line5);
      _lblConditions.RegionClick += _lblConditions_RegionClick;

      _lblBonuses = ItemView.FindViewById<SpannedTextView>(Resource.Id.Item_Line6);
      _lblBonuses.RegionClick += _lblBonuses_RegionClick;
    }

    #endregion

    #region Protected methods

    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        DisposeHelper.DisposeAndNullify(ref _lblProperties);
        DisposeHelper.DisposeAndNullify(ref _lblComment);

        // The null checks cover a holder disposed before InitializeViews ran. Handlers are
        // detached before disposal so the disposed views no longer call back into this holder.
        if (_txtQuantity != null)
        {
          _txtQuantity.ValueChanged -= _txtQuantity_ValueChanged;
          DisposeHelper.DisposeAndNullify(ref _txtQuantity);
        }

        if (_lblConditions != null)
        {
          _lblConditions.RegionClick -= _lblConditions_RegionClick;
          DisposeHelper.DisposeAndNullify(ref _lblConditions);
        }

        if (_lblBonuses != null)
        {
          _lblBonuses.RegionClick -= _lblBonuses_RegionClick;
          DisposeHelper.DisposeAndNullify(ref _lblBonuses);
        }
      }

      base.Dispose(disposing);
    }

    protected override void OnUpdate(PromotionInfoRowItem item, string key)
    {
      string properties = item.PropertiesInfo;
      // Each label is hidden when its text is null or empty, but its text is still set so that it
      // holds no stale content from an earlier item.
      _lblProperties.SetVisible(!String.IsNullOrEmpty(properties));
      _lblProperties.SetText(UIHelper.BuildLabelText(Properties.Resources.CommonTexts_Properties, properties, " "));

      _lblComment.SetVisible(!String.IsNullOrEmpty(item.Comment));
      _lblComment.SetText(UIHelper.BuildLabelText(Properties.Resources.CommonTexts_Comment, item.Comment, " "));
      
      // The picker is shown only for a used, iterative promotion, yet its value is synced to
      // Counter in every case.
      bool quantityVisible = item.Used && item.IsIterative;
      _txtQuantity.SetVisible(quantityVisible);
      _txtQuantity.SetValue(item.Counter);

      RenderPromotionConditions(item);
      RenderPromotionBonuses(item);
    }

    #endregion

    #region Event handlers

    private async void _lblConditions_RegionClick(object sender, RegionClickEventArgs e)
    {
      // If the lock is not granted, the click is dropped. The finally block releases the lock even
      // when the presenter call throws.
      if (!Presenter.AquireViewLock(true))
        return;

      try
      {
        var conditionInfo = e.Region.Tag as PromotionConditionInfo;
        if (conditionInfo != null)
        {
          // A picker value that differs from the row's Counter means a quantity change may still
          // be going through _txtQuantity_ValueChanged.
          if (Convert.ToInt32(_txtQuantity.Value ?? 1) != ((PromotionInfoRowItem)BindedItem).Counter)
            //Give enough time for textbox to add lock
            await Task.Delay(250);

          await Presenter.ShowPromotionConditionAsync(BindedItem as PromotionInfoRowItem, conditionInfo);
        }
      }
      finally
      {
        Presenter.ReleaseViewLock();
      }
    }

    private async void _lblBonuses_RegionClick(object sender, RegionClickEventArgs e)
    {
      if (!Presenter.AquireViewLock(true))
        return;

      try
      {
        // Region tags decide the action. A PromotionBonusInfo tag opens that bonus, and a
        // PromotionBonusGroup tag (set on group headers) selects that group. A region with no tag
        // does nothing beyond taking and releasing the lock.
        var bonusInfo = e.Region.Tag as PromotionBonusInfo;
        if (bonusInfo != null)
          await Presenter.ShowPromotionBonusAsync(BindedItem as PromotionInfoRowItem, bonusInfo);
        else
        {
          var bonusGroup = e.Region.Tag as PromotionBonusGroup;
          if (bonusGroup != null)
            await Presenter.UpdateSelectedBonusGroupAsync(BindedItem as PromotionInfoRowItem, bonusGroup);
        }
      }
      finally
      {
        Presenter.ReleaseViewLock();
      }
    }

    private async void _txtQuantity_ValueChanged(object sender, EventArgs e)
    {
      // The presenter may correct the proposed counter. When the validated value differs, for
      // example 7 becomes 5, the picker is set back to 5 so that it shows the accepted count.
      int proposedCounter = Convert.ToInt32(_txtQuantity.Value ?? 1);
      var validatedCounter = await Presenter.UpdatePromotionCounterAsync(BindedItem as PromotionInfoRowItem, proposedCounter);
      if (Convert.ToInt32(validatedCounter.Value) != proposedCounter)
        _txtQuantity.SetValue(Convert.ToInt32(validatedCounter.Value));
    }

    #endregion

    #region Private methods

    private void RenderPromotionConditions(PromotionInfoRowItem promotionItem)
    {
      // Regions are cleared first because a holder is rebound to different items, and appending
      // would mix their contents.
      _lblConditions.Regions.Clear();

      // A used promotion is shown in edit form, with a status icon before each condition and one
      // more level of indentation for the rows nested under it.
      bool forEdit = promotionItem.Used;

      int conditionsCount = promotionItem.BusinessObject.Conditions.Count;
      // The header is plural only when there are more than one condition; with zero conditions,
      // only the header is rendered.
      string conditionsHeader = Utilities.FormatLabelText(conditionsCount > 1 ? Properties.Resources.CommonTexts_ConditionPlural : Properties.Resources.CommonTexts_Condition);
      _lblConditions.Regions.Add(new Region(conditionsHeader) { ForeColor = UIHelper.TextColorDisabled }); 

      for (int i = 0; i < conditionsCount; i++)
      {
        var conditionInfo = promotionItem.BusinessObject.Conditions[i];
        _lblConditions.Regions.Add(Region.NewLine); //NewLine

        if (forEdit)
          _lblConditions.Regions.Add(new Region(" ") { ImageResourceID = promotionItem.IsConditionValidated(conditionInfo) ? Resource.Drawable.I28_OK : Resource.Drawable.U28_OK, Indentation = 1 });

        // Conditions are numbered 1, 2, 3 only when there are several of them; a single condition
        // gets a null number and is rendered without one.
        foreach (var grg in GetConditionRegions(conditionInfo, conditionsCount > 1 ? i + 1 : (int?)null, forEdit, 1))
          _lblConditions.Regions.Add(grg);

        if (conditionInfo.ExtraConditions.Count > 0)
        {
          _lblConditions.Regions.Add(Region.NewLine); //NewLine
          // The prefix is indented 3 in edit form and 2 otherwise. Each extra condition below it
          // sits one level deeper, at 4 or 3.
          _lblConditions.Regions.Add(new Region(Properties.Resources.PromotionsView_ExtraConditionsPrefix) { ForeColor = UIHelper.TextColorDisabled, Indentation = 1 + (forEdit ? 2 : 1) });

          foreach (var ec in conditionInfo.ExtraConditions)
          {
            _lblConditions.Regions.Add(Region.NewLine); //NewLine
            foreach (var grg in GetExtraConditionRegions(ec, 1 + (forEdit ? 3 : 2)))
              _lblConditions.Regions.Add(grg);
          }
        }
      }

      _lblConditions.Render();
    }

    /// <summary>
    /// Builds the regions for one condition: an optional bold number, the condition text followed
    /// by " x ", then either the product expression or the sorted product names.
    /// </summary>
    private IList<Region> GetConditionRegions(PromotionConditionInfo conditionInfo, int? number, bool forEdit, int currentIndentation)
    {
      List<Region> regions = new List<Region>();

      //Header (number, text of condition and quantity)
      if (number.HasValue)
        regions.Add(new Region(string.Concat(number.Value, ". ")) { TypefaceStyle = TypefaceStyle.Bold, Indentation = currentIndentation });

      // When a number is present, it already carries the indentation, so the text that follows
      // gets 0.
      regions.Add(new Region(conditionInfo.ConditionText + " x ") { Indentation = number.HasValue ? 0 : currentIndentation });

      //Body (for ProductExpressions, Products)
      if (conditionInfo.ProductExpressionID != null)
        regions.Add(new Region(conditionInfo.ProductExpression.Name) { Tag = conditionInfo, IsClickable = true, IsLink = true });
      else
      {
        var rows = conditionInfo.Products.Select(p => p.DisplayName).ToArray();
        // Names are sorted ordinally by Array.Sort, so the listed order does not depend on the
        // order of the products.
        Array.Sort(rows);

        // A single product stays on the same line and cannot be clicked. Two or more each get
        // their own line, and they are clickable links only in edit form. With no products,
        // nothing follows " x ".
        if (rows.Length == 1)
          regions.Add(new Region(rows[0]));
        else if (rows.Length > 1)
          foreach (var rw in rows)
          {
            regions.Add(Region.NewLine);
            regions.Add(new Region(rw) { Tag = forEdit ? conditionInfo : null, IsClickable = forEdit, IsLink = forEdit, Indentation = currentIndentation + (forEdit ? 2 : 1) });
          }
      }

      return regions;
    }

    private IList<Region> GetExtraConditionRegions(PromotionExtraConditionInfo extraConditionInfo, int currentIndentation)
    {
      List<Region> regions = new List<Region>
      {
        //Header (number, text of condition and quantity)
        new Region(extraConditionInfo.ConditionText + " ") { Indentation = currentIndentation },
        //Body (for Products)
        extraConditionInfo.ProductID == null ? new Region(Properties.Resources.PromotionsView_ExtraConditionEachProduct) { ForeColor = UIHelper.TextColorDisabled } : new Region("x " + extraConditionInfo.Product.DisplayName)
      };

      return regions;
    }

    private void RenderPromotionBonuses(PromotionInfoRowItem promotionItem)
    {
      _lblBonuses.Regions.Clear();

      bool forEdit = promotionItem.Used;

      int bonusGroupsCount = promotionItem.BusinessObject.BonusGroups.Count;

      for (int grIndex = 0; grIndex < bonusGroupsCount; grIndex++)
      {
        var bonusGroup = promotionItem.BusinessObject.BonusGroups[grIndex];

        // Every group, including the first, starts with a line break.
        _lblBonuses.Regions.Add(Region.NewLine); //NewLine
        if (forEdit)
          _lblBonuses.Regions.Add(new Region(" ") { ImageResourceID = (grIndex == promotionItem.SelectedBonusGroupIndex) ? Resource.Drawable.Radio_Checked26 : Resource.Drawable.Radio_Unchecked26 });

        // With one group, the header is just the bonus label; with three, the headers get the
        // suffixes " 1", " 2" and " 3".
        string bonusName = Properties.Resources.CommonTexts_Bonus + (bonusGroupsCount == 1 ? string.Empty : string.Format(" {0}", grIndex + 1));
        // The header is tagged with its group and is clickable, so tapping it selects that group
        // through UpdateSelectedBonusGroupAsync. The two leading spaces in edit form separate it
        // from the radio icon.
        _lblBonuses.Regions.Add(new Region((forEdit ? "  " : string.Empty) + Utilities.FormatLabelText(bonusName) + Environment.NewLine) { ForeColor = UIHelper.TextColorDisabled, Tag = bonusGroup, IsClickable = true });

        // Validation icons and clickable product rows appear only in the selected group of a used
        // promotion; the other groups are shown read-only.
        bool forEditGroup = forEdit && (grIndex == promotionItem.SelectedBonusGroupIndex);
        foreach (var bonusInfo in bonusGroup)
        {
          if (forEditGroup)
            _lblBonuses.Regions.Add(new Region(" ") { ImageResourceID = promotionItem.IsBonusValidated(bonusInfo) ? Resource.Drawable.I28_OK : Resource.Drawable.U28_OK, Indentation = 1 });

          // This is the only call to GetBonusRegions, and it passes false, so bonus numbers are
          // never shown here.
          foreach (var grg in GetBonusRegions(bonusInfo, false, forEditGroup, 1))
            _lblBonuses.Regions.Add(grg);

          _lblBonuses.Regions.Add(Region.NewLine); //NewLine
        }
      }

      _lblBonuses.Render();
    }

    /// <summary>
    /// Mirrors GetConditionRegions for one bonus. The optional number is greyed rather than bold,
    /// and product-expression links and edit-form product rows are tagged with the bonus itself.
    /// </summary>
    private IList<Region> GetBonusRegions(PromotionBonusInfo bonusInfo, bool includeNo, bool forEdit, int currentIndentation)
    {
      List<Region> regions = new List<Region>();

      //Header (number, text of condition and quantity)
      if (includeNo)
        regions.Add(new Region(bonusInfo.BonusNo + ". ") { ForeColor = UIHelper.TextColorDisabled, Indentation = currentIndentation });

      regions.Add(new Region(bonusInfo.BonusText + " x ") { Indentation = includeNo ? 0 : currentIndentation });

      //Body (for ProductExpressions, Products)
      if (bonusInfo.ProductExpressionID != null)
        regions.Add(new Region(bonusInfo.ProductExpression.Name) { Tag = bonusInfo, IsClickable = true, IsLink = true });
      else
      {
        var rows = bonusInfo.Products.Select(p => p.DisplayName).ToArray();
        Array.Sort(rows);

        if (rows.Length == 1)
          regions.Add(new Region(rows[0]));
        else if (rows.Length > 1)
          foreach (var rw in rows)
          {
            regions.Add(Region.NewLine);
            regions.Add(new Region(rw) { Tag = forEdit ? bonusInfo : null, IsClickable = forEdit, IsLink = forEdit, Indentation = currentIndentation + (forEdit ? 2 : 1) });
          }
      }

      return regions;
    }

    #endregion
  }
}
