/*
 * Wraps a promotion as a selectable list row and keeps the document-specific state that goes with
 * it: whether it is used, how many times it is applied, which bonus group is chosen, and stock
 * booked against it. Per-condition and per-bonus configurations are kept in two dictionaries keyed
 * by ID. InitializeFrom restores them from the document's linked details, and UpdateConfigurations
 * rebuilds them from scratch. Edit copies come from GetConditionConfiguration or
 * GetBonusConfiguration and are stored again through the Update methods. Changing Counter pushes
 * the new value into every stored configuration, and UpdateStock later turns the counter change
 * into a Pending adjustment so that Available stays in line.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Fenrovo.CompactFramework;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.Collections;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Documents;
using Fenrovo.Taltedex.Business.Model.Prices;
using Fenrovo.Taltedex.Business.Model.Products;
using Fenrovo.Taltedex.Presenters.Properties;

namespace Fenrovo.Taltedex.Presenters.Prices
{
    public class PromotionInfoRowItem : RowItem<PromotionInfoRowItem, PromotionInfo>, ISelectableObject
    {
        public const string UsedProperty = "Used";
        public const string NameProperty = "Name";
        public const string CounterProperty = "Counter";
        public const string PendingProperty = "Pending";
        public const string GrantedProperty = "Granted";
        public const string SelectedBonusGroupIndexProperty = "SelectedBonusGroupIndex";
        public const string TotalCounterProperty = "TotalCounter";
        public const string IsVisibleProperty = "IsVisible";

        /// <summary>
        /// Passed unchanged to every condition and bonus configuration this row creates.
        /// </summary>
        private readonly bool _checkStock;
        /// <summary>
        /// Number of times the promotion is applied; it starts at 1 and every stored configuration
        /// is kept on the same value.
        /// </summary>
        private int _counter = 1;
        /// <summary>
        /// The counter value last reflected in Pending, or null when Pending already matches
        /// Counter. Starting at 0 means the first UpdateStock books the whole initial counter.
        /// </summary>
        private int? _previousCounter = 0;
        private bool _visible = true;
        private bool _used;
        private int _selectedBonusGroupIndex;
        private int _totalCounter;
        private int _pending;
        /// <summary>
        /// Null until Granted is first read, which then caches the business object's value.
        /// </summary>
        private int? _granted;
        private readonly Dictionary<int, PromotionConditionConfiguration> _conditionConfigurations = new Dictionary<int, PromotionConditionConfiguration>();
        private readonly Dictionary<int, PromotionBonusConfiguration> _bonusConfigurations = new Dictionary<int, PromotionBonusConfiguration>();

        public PromotionInfoRowItem()
        {
        }

        public PromotionInfoRowItem(PromotionInfo promotionInfo, bool checkStock)
            : base(promotionInfo)
        {
            this._checkStock = checkStock;
        }

        public bool Used
        {
            get
            {
                return this._used;
            }
            set
            {
                // The value is passed by ref, so the assignment uses whatever OnPropertyChanging
                // hands back. A false return leaves the field unchanged.
                if (this._used != value && this.OnPropertyChanging<bool>("Used", ref value))
                {
                    this._used = value;
                    this.OnPropertyChanged("Used");
                }
            }
        }

        /// <summary>
        /// Picks one of four placeholder image keys from the package and exclusive flags; package
        /// takes precedence in the branching.
        /// </summary>
        public string Image
        {
            get
            {
                if (this.IsPackage)
                {
                    if (!this.IsExclusive)
                    {
                        return "PromotionsPackagePlaceholder";
                    }

                    return "PromotionsExclusivePackPlaceholder";
                }

                if (!this.IsExclusive)
                {
                    return "PromotionsPlaceholder";
                }

                return "PromotionsExclusivePlaceholder";
            }
        }

        public string Name
        {
            get
            {
                return this.BusinessObject.Name;
            }
        }
        public string Code
        {
            get { return this.BusinessObject.Code; }
        }

        public string Comment
        {
            get { return this.BusinessObject.Comment; }
        }

        public string TotalInfo
        {
            get
            {
                // Zero and one each have a dedicated resource text; any other value, negatives
                // included, goes through the format string.
                switch (TotalCounter)
                {
                    case 0:
                    {
                        return Resources.Promotions_TotalCounter0;
                    }
                    case 1:
                    {
                        return Resources.Promotions_TotalCounter1;
                    }
                    default:
                    {
                        return string.Format(Resources.Promotions_TotalCounter, TotalCounter);
                    }
                }
            }
        }

        public string PropertiesInfo
        {
            get { return BusinessObject.GetPropertiesText(); }
        }

        public int Counter
        {
            get
            {
                return this._counter;
            }
            set
            {
                if (this._counter != value && OnPropertyChanging(CounterProperty, ref value))
                {
                    // Snapshots only the first value before a run of edits. For example, Counter 2
                    // → 3 → 5 keeps 2 here, so the next UpdateStock books a single delta of 3.
                    if (_previousCounter == null)
                    {
                        _previousCounter = _counter;
                    }

                    _counter = value;
                    this.OnPropertyChanged(CounterProperty);
                }
            }
        }

        public int SelectedBonusGroupIndex
        {
            get { return _selectedBonusGroupIndex; }
            set
            {
                if (_selectedBonusGroupIndex != value && OnPropertyChanging(SelectedBonusGroupIndexProperty, ref value))
                {
                    _selectedBonusGroupIndex = value;
                    OnPropertyChanged(SelectedBonusGroupIndexProperty);
                }
            }
        }

        public PromotionBonusGroup SelectedBonusGroup
        {
            // Uses the index directly, so the index must be within BonusGroups. It stays 0 unless
            // InitializeConfigurations or the setter moves it.
            get{return BusinessObject.BonusGroups[SelectedBonusGroupIndex];}
        }

        public int TotalCounter
        {
            get { return this._totalCounter; }
            set
            {
                if (this._totalCounter != value && this.OnPropertyChanging(TotalCounterProperty, ref value))
                {
                    this._totalCounter = value;
                    this.OnPropertyChanged(TotalCounterProperty);
                }
            }
        }

        public bool IsPackage
        {
            get { return BusinessObject.IsPackage; }
        }

        public bool IsIterative
        {
            get { return BusinessObject.IsIterative; }
        }

        public bool IsExclusive
        {
            get { return BusinessObject.IsExclusive; }
        }

        public bool CanBeApplied
        {
            get
            {
                // With no conditions at all, All returns true, so only the bonus part decides.
                return AllConditionsValidated && // tutte le condizioni sono soddisfatte
                    (SelectedBonusGroup != null && SelectedBonusGroup.Any(IsBonusValidated)); // l'omaggio risulta selezionato e validato
            }
        }

        public bool AllConditionsValidated
        {
            // A condition without a stored configuration counts as not validated, so after the
            // configurations are cleared this is false unless the promotion has no conditions.
            get{return BusinessObject.Conditions.All(IsConditionValidated);}
        }

        public int Pending
        {
            get { return _pending; }
            set
            {
                // Unlike the other setters, there is no OnPropertyChanging step here, so the
                // change cannot be vetoed.
                if (_pending != value)
                {
                    _pending = value;
                    OnPropertyChanged(PendingProperty);
                }
            }
        }

        public int Granted
        {
            // Lazy load: the first read copies BusinessObject.Granted into _granted, and later
            // reads and writes use the cached copy only.
            get { return (_granted ?? (_granted = BusinessObject.Granted)).Value; }
            set
            {
                if (_granted != value)
                { 
                    _granted = value;
                    OnPropertyChanged(GrantedProperty);
                }
            }
        }

        public int Stock
        {
            get{return BusinessObject.Quantity;}
        }

        public int Available
        {
            // Example: Stock 10, Granted 4, Pending 2 gives 6.
            get {   return (Stock - Granted) - Pending;}
        }

        public bool IsVisible
        {
            // Read-only; only UpdateVisibility changes it, and it raises no change notification.
            get { return this._visible; }
        }

        #region ISelectableObject Members

        /// <summary>
        /// Selection in a list maps straight onto Used, including its change notifications.
        /// </summary>
        bool ISelectableObject.Selected
        {
            get { return Used; }
            set { Used = value; }
        }

        #endregion

        protected override void OnPropertyChanged(string propertyName)
        {
            // Configurations get the new counter before base notifies listeners, so handlers of
            // the Counter change already see updated configurations.
            if (propertyName == CounterProperty)
            {
                UpdateConfigurationsCounter();
            }

            base.OnPropertyChanged(propertyName);
        }

        /// <summary>
        /// A configuration created here is not stored; the caller must pass it to
        /// UpdateConditionConfiguration to keep it.
        /// </summary>
        private PromotionConditionConfiguration GetConditionConfiguration(int conditionID, int counter, bool createWhenMissing)
        {
            if (!_conditionConfigurations.ContainsKey(conditionID))
            {
                if (createWhenMissing)
                {
                    var condition = BusinessObject.Conditions.GetByID(conditionID);
                    return new PromotionConditionConfiguration(condition, counter, IsPackage, this._checkStock);
                }

                return null;
            }
            return _conditionConfigurations[conditionID];
        }

        /// <summary>
        /// Same contract as the condition overload: a new bonus configuration is returned without
        /// being stored.
        /// </summary>
        private PromotionBonusConfiguration GetBonusConfiguration(int bonusID, int counter, bool createWhenMissing)
        {
            if (!_bonusConfigurations.ContainsKey(bonusID))
            {
                if (createWhenMissing)
                {
                    var bonusInfo = BusinessObject.GetBonusInfo(bonusID);
                    return new PromotionBonusConfiguration(bonusInfo, counter, IsPackage, this._checkStock);
                }

                return null;
            }
            return _bonusConfigurations[bonusID];
        }

        private void UpdateConditionsConfiguration(UHeader header, IList<int> ignoredProductIDs)
        {
            // Rebuilt from nothing each time; when Used is false the dictionary stays empty, so no
            // condition validates.
            _conditionConfigurations.Clear();
            if (Used)
            {
                foreach (PromotionConditionInfo conditionInfo in BusinessObject.Conditions)
                {
                    var conditionConfig = new PromotionConditionConfiguration(conditionInfo, Counter, IsPackage, this._checkStock);
                    conditionConfig.TryInitialize(header, ignoredProductIDs);
                    _conditionConfigurations.Add(conditionInfo.ID, conditionConfig);
                }
            }
        }

        private void UpdateConfigurationsCounter()
        {
            foreach (PromotionConditionConfiguration conditionConfiguration in this._conditionConfigurations.Values)
            {
                conditionConfiguration.SetCounter(Counter);
            }

            foreach (PromotionBonusConfiguration bonusConfiguration in this._bonusConfigurations.Values)
            {
                bonusConfiguration.SetCounter(Counter);
            }
        }

        public void InitializeConfigurations(UHeader header)
        {
            int? counter;
            InitializeConfigurations(header, out counter);
        }

        private void InitializeConfigurations(UHeader header, out int? counter)
        {
            // Stays null when no linked detail is found, which lets callers fall back to a
            // default.
            counter = null;
            // Both dictionaries are emptied first, so only details still linked to this promotion
            // produce configurations.
            this._conditionConfigurations.Clear();
            this._bonusConfigurations.Clear();
            // recupero i dettagli relativi alla promozione 
            UDetail[] details = header.Details.Where(d => d.IsPromotionApplied(this.ID)).ToArray();
            if (!details.IsNullOrEmpty())
            {
                foreach (UDetail detail in details)
                {
                    var condLink = detail.GetPromotionConditionLink();
                    if (condLink != null)
                    {
                        // The first detail for a condition creates the configuration and stores it
                        // through UpdateConditionConfiguration. Later details for the same
                        // condition get that stored object back, so InitializeFrom runs on it once
                        // per linked detail.
                        var promConditionConfiguration = GetConditionConfiguration(condLink.PromotionConditionID, condLink.Counter, true);
                        promConditionConfiguration.InitializeFrom(header, detail);
                        this.UpdateConditionConfiguration(promConditionConfiguration);
                        if (counter == null)
                        {
                            // The counter comes from the first link met, whether condition or
                            // bonus; the counters of later links are ignored.
                            counter = condLink.Counter;
                        }
                    }

                    var bonusLink = detail.GetPromotionBonusLink();
                    if (bonusLink != null)
                    {
                        var promBonusConfiguration = GetBonusConfiguration(bonusLink.PromotionBonusID, bonusLink.Counter, true);
                        promBonusConfiguration.InitializeFrom(header, detail);
                        this.UpdateBonusConfiguration(promBonusConfiguration);
                        if (counter == null)
                        {
                            counter = bonusLink.Counter;
                        }
                        // Moves the selection to the first group that contains this bonus; the
                        // field is set directly, so no change is notified. When several bonus
                        // links exist, the last one processed decides the group.
                        for (int i = 0; i < BusinessObject.BonusGroups.Count; ++i)
                        {
                            if (BusinessObject.BonusGroups[i].Contains(bonusLink.PromotionBonusID))
                            {
                                _selectedBonusGroupIndex = i;
                                break;
                            }
                        }
                    }
                }
            }

        }

        public void InitializeFrom(UHeader header)
        {
            // Fields are written directly here, so no change notifications fire. If the promotion
            // is not applied, the counter, configurations and stock values stay as they were.
            _used = header.IsPromotionApplied(this.ID);
            if (_used)
            {
                UDetail[] details = header.Details.Where(d => d.IsPromotionApplied(this.ID)).ToArray();
                if (!details.IsNullOrEmpty())
                {
                    int? counter;
                    InitializeConfigurations(header, out counter);

                    this._counter = counter ?? 1;
                    // Null marks Pending as already matching the restored counter, so an
                    // UpdateStock right after this books nothing.
                    _previousCounter = null;

                    // Example: Stock 10, business-object Granted 4, counter 2. If finalized,
                    // Granted becomes 2 and Pending 2, so Available stays 6. Otherwise only
                    // Pending grows, so Available drops to 4.
                    this._pending += this._counter;
                    if (header.IsFinalized)
                    {
                        this.Granted -= this._counter;
                    }
                }
            }
        }

        public void UpdateConditionConfiguration(PromotionConditionConfiguration conditionConfiguration)
        {
            Guard.ArgumentNull(conditionConfiguration, "conditionConfiguration");
            // Changes are accepted before storing, so the stored configuration starts from a clean
            // state.
            conditionConfiguration.AcceptChanges();

            if (this._conditionConfigurations.ContainsKey(conditionConfiguration.ID))
            {
                this._conditionConfigurations[conditionConfiguration.ID] = conditionConfiguration;
            }
            else
            {
                this._conditionConfigurations.Add(conditionConfiguration.ID, conditionConfiguration);
            }
        }

        public PromotionConditionConfiguration GetConditionConfiguration(PromotionConditionInfo conditionInfo, bool forEdit)
        {
            var config = GetConditionConfiguration(conditionInfo.ID, this.Counter, false);
            // Read access returns the stored instance or null. Edit access returns a deep clone or
            // a fresh configuration, so edits reach this row only when passed back to
            // UpdateConditionConfiguration.
            if (!forEdit)
            {
                return config;
            }
            if (config == null)
            {
                return new PromotionConditionConfiguration(conditionInfo, Counter, IsPackage, this._checkStock);
            }
            return config.DeepClone();
        }

        public bool IsConditionValidated(PromotionConditionInfo conditionInfo)
        {
            // Missing and invalid configurations are treated the same way.
            return _conditionConfigurations.ContainsKey(conditionInfo.ID) && _conditionConfigurations[conditionInfo.ID].IsValid;
        }

        public void UpdateBonusConfiguration(PromotionBonusConfiguration bonusConfiguration)
        {
            Guard.ArgumentNull(bonusConfiguration, "bonusConfiguration");
            // Mirrors UpdateConditionConfiguration: accept changes, then add or replace under the
            // configuration's ID.
            bonusConfiguration.AcceptChanges();

            if (this._bonusConfigurations.ContainsKey(bonusConfiguration.ID))
            {
                this._bonusConfigurations[bonusConfiguration.ID] = bonusConfiguration;
            }
            else
            {
                this._bonusConfigurations.Add(bonusConfiguration.ID, bonusConfiguration);
            }
        }

        public void UpdateBonusConfigurationsConditionQuantity()
        {
            // Only bonuses in the selected group that need no custom configuration are adjusted,
            // and only through the first product of their stored configuration.
            foreach (var bonusInfo in this.SelectedBonusGroup)
            {
                if (!bonusInfo.NeedsCustomConfiguration)
                {
                    var bonusConfig = GetBonusConfiguration(bonusInfo, false);
                    // A null configuration makes the comparison false, so bonuses without a stored
                    // configuration are skipped.
                    if (bonusConfig?.Products.Count > 0)
                    {
                        var bonusProduct = bonusConfig.Products[0];
                        UPromotionConditionProduct conditionProduct = FindConditionConfiguredProduct(bonusProduct.ID);
                        if (conditionProduct != null)
                        {
                            // The matching condition product's quantity is converted into the
                            // bonus product's measure unit before it is compared.
                            bonusProduct.ConditionQuantity = conditionProduct.ConvertQuantity(bonusProduct.MeasureUnitID);
                            if (bonusInfo.BonusType != PromotionBonusType.Percent)
                            {
                                // Raises the bonus quantity to at least the condition quantity.
                                // For example, quantity 1 with condition quantity 3 becomes 3,
                                // while 5 stays 5. Percent bonuses keep their quantity.
                                bonusProduct.Quantity = Math.Max(bonusProduct.Quantity, bonusProduct.ConditionQuantity);
                            }
                        }
                    }
                }
            }
        }

        public PromotionBonusConfiguration GetBonusConfiguration(PromotionBonusInfo bonusInfo, bool forEdit)
        {
            // Same read/edit split as GetConditionConfiguration, for bonuses.
            var config = GetBonusConfiguration(bonusInfo.ID, this.Counter, false);
            if (!forEdit)
            {
                return config;
            }
            if (config == null)
            {
                return new PromotionBonusConfiguration(bonusInfo, Counter, IsPackage, this._checkStock);
            }
            return config.DeepClone();
        }

        public PromotionBonusConfiguration GetBonusConfiguration(int bonusID)
        {
            // Returns only a stored configuration, or null; nothing is created.
            return GetBonusConfiguration(bonusID, this.Counter, false);
        }

        public bool IsBonusValidated(PromotionBonusInfo bonusInfo)
        {
            // The bonus definition must be correct in addition to having a valid stored
            // configuration.
            return bonusInfo.IsCorrectlyDefined() && _bonusConfigurations.ContainsKey(bonusInfo.ID) && _bonusConfigurations[bonusInfo.ID].IsValid;
        }

        public void UpdateConfigurations(UHeader header, IList<int> ignoredConditionsProductIDs, IList<int> ignoredBonusesProductIDs)
        {
            // Conditions are rebuilt before bonuses, so the condition configurations are already
            // in place when each bonus TryInitialize receives this row item.
            UpdateConditionsConfiguration(header, ignoredConditionsProductIDs);
            UpdateBonusGroupConfiguration(header, ignoredBonusesProductIDs);
        }

        public void UpdateBonusGroupConfiguration(UHeader header, IList<int> ignoredProductIDs)
        {
            // Only bonuses of the currently selected group are rebuilt; configurations for any
            // other group are dropped.
            _bonusConfigurations.Clear();
            if (Used)
            {
                var bonusGroup = SelectedBonusGroup;
                if (bonusGroup != null)
                {
                    foreach (var bonusInfo in bonusGroup)
                    {
                        var bonusConfig = new PromotionBonusConfiguration(bonusInfo, this.Counter, IsPackage, this._checkStock);
                        bonusConfig.TryInitialize(header, this, ignoredProductIDs);
                        _bonusConfigurations.Add(bonusInfo.ID, bonusConfig);
                    }
                }
            }
        }

        public IList<IProductBO> GetConfiguredProducts()
        {
            IList<IProductBO> products = new List<IProductBO>();
            // Condition products are gathered before bonus products, all into a new list through
            // AddRangeUnique.
            foreach (var item in this._conditionConfigurations)
            {
                products.AddRangeUnique(item.Value.Products);
            }
            foreach (var item in this._bonusConfigurations)
            {
                products.AddRangeUnique(item.Value.Products);
            }
            return products;
        }

        public UPromotionConditionProduct FindConditionConfiguredProduct(int productID, bool searchOnlyValidatedConditions, out int? conditionID)
        {
            UPromotionConditionProduct product = null;
            conditionID = null;
            // Returns the first match met while enumerating the dictionary, along with its
            // condition ID. When nothing matches, both the result and conditionID are null.
            foreach (var item in this._conditionConfigurations)
            {
                // When searchOnlyValidatedConditions is false, every stored configuration is
                // searched, valid or not.
                if (!searchOnlyValidatedConditions || IsConditionValidated(item.Value.Condition))
                {
                    product = item.Value.FindProduct(productID);
                    if (product != null)
                    {
                        conditionID = item.Key;
                        break;
                    }
                }
            }
            return product;
        }

        public UPromotionConditionProduct FindConditionConfiguredProduct(int productID)
        {
            // Searches all stored condition configurations and discards the condition ID.
            return this.FindConditionConfiguredProduct(productID, false, out _);
        }

        public UPromotionBonusProduct FindBonusConfiguredProduct(int productID, bool searchOnlyValidatedBonuses, out int? bonusID)
        {
            UPromotionBonusProduct product = null;
            bonusID = null;
            // Same search as for conditions, over the bonus configurations, with the bonus ID
            // returned on a match.
            foreach (var item in this._bonusConfigurations)
            {
                if (!searchOnlyValidatedBonuses || IsBonusValidated(item.Value.Bonus))
                {
                    product = item.Value.FindProduct(productID);
                    if (product != null)
                    {
                        bonusID = item.Key;
                        break;
                    }
                }
            }
            return product;
        }

        public UPromotionBonusProduct FindBonusConfiguredProduct(int productID)
        {
            return this.FindBonusConfiguredProduct(productID, false, out _);
        }

        /// <summary>
        /// Removes the counter last reflected in Pending from it, then restarts at 1. With
        /// _previousCounter at 0, the next UpdateStock adds that 1 back.
        /// </summary>
        public void ResetCounter()
        {
            // With a null snapshot, Pending already reflects the current counter, so that value is
            // the one removed.
            this.UpdateStock(_previousCounter ?? this.Counter, StockUpdateMode.Down);
            _previousCounter = 0;
            // The field is set directly, so no change notification fires and no snapshot is taken.
            // The configurations are therefore synced by hand below.
            _counter = 1;
            UpdateConfigurationsCounter();
        }

        public void UpdateStock()
        {
            // Books only the difference since the snapshot. For example, previous 2 and Counter 5
            // adds 3 to Pending, while previous 5 and Counter 2 removes 3.
            if (_previousCounter != null)
            {
                if (_previousCounter < Counter)
                {
                    UpdateStock(Counter - _previousCounter.Value, StockUpdateMode.Up);
                }
                else if (_previousCounter > Counter)
                {
                    UpdateStock(_previousCounter.Value - Counter, StockUpdateMode.Down);
                }
            }
            // Cleared in every case, marking Pending as matching the current counter.
            _previousCounter = null;
        }

        public void UpdateStock(int quantity, StockUpdateMode updateMode)
        {
            // Promotions without stock never change Pending, but callers still clear their
            // snapshot.
            if (this.BusinessObject.HasStock)
            {
                switch (updateMode)
                {
                    case StockUpdateMode.Up:
                        Pending += quantity;
                        break;
                    case StockUpdateMode.Down:
                        Pending -= quantity;
                        break;
                    default:
                        return;
                }
            }
        }

        public void UpdateVisibility(int productID)
        {
            // Shows the row only when the promotion contains the given product.
            _visible = BusinessObject.ContainsProduct(productID);
        }
    }
}
