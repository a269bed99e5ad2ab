/*
 * Drives the customer (or owner) detail screen on top of the generic entity detail presenter,
 * supplying how the entity is created, saved, titled and validated. A load resets the
 * affected-customer count, runs the base load, then shows or hides the visit-day and
 * preferred-week items to match the chosen visit frequency. When the entity is set, unspecified
 * list or hierarchy custom attributes of a new entity are reset, preferred weeks are registered
 * and any prefilled name, street and city are applied. Linked fields open child views, and their
 * edits are copied back onto the customer only when the child view's SavingResult is Yes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.Logging;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Interfaces;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Activities;
using Fenrovo.Taltedex.Business.Model.Common;
using Fenrovo.Taltedex.Business.Model.Customers;
using Fenrovo.Taltedex.Business.Model.Organization;
using Fenrovo.Taltedex.Presenters.Customers;
using Resources = Fenrovo.Taltedex.Presenters.Properties.Resources;

namespace Fenrovo.Taltedex.Presenters.Customers
{
   public class CustomerDetailPresenter : EntityDetailPresenter<ICustomerDetailView, Customer>
   {
      #region Fields

      /// <summary>
      /// Saves customers and checks that fiscal codes are unique; also supplies the count of other
      /// affected customers.
      /// </summary>
      private readonly ICustomerManager _customerManager;
      /// <summary>
      /// Holds the name, street and city passed to SetPrefilledCustomerInfo. It is kept until
      /// OnUnloadData clears it, so each OnEntitySet during that load applies it again.
      /// </summary>
      private Tuple<string,string,string> _prefilledInfo;

      #endregion

      #region Constructors

      public CustomerDetailPresenter(ICustomerManager customerManager)
      {
         _customerManager = customerManager;
      }

      #endregion

      #region Public properties

      /// <summary>
      /// Count of other customers the manager reported for the last save. It is set back to 0 at
      /// the start of every load.
      /// </summary>
      public int OtherAffectedCustomers { get; private set; }

      #endregion

      #region Public methods

      /// <summary>
      /// Takes effect only if called before the entity is set. The name is assigned as given, and a
      /// null or empty city skips the city lookup entirely.
      /// </summary>
      public void SetPrefilledCustomerInfo(string name, string address, string city)
      {
         _prefilledInfo = new Tuple<string, string, string>(name, address, city);
      }

      #endregion

      #region	[Protected] Overriden EntityDetailPresenter implementation   

      protected async override Task OnLoadDataAsync()
      {
         // The count is reset before the base load, so a value from an earlier save is not
         // reported for the newly loaded customer.
         OtherAffectedCustomers = 0;
         await base.OnLoadDataAsync();
         // Runs after the base load so that visibility follows the loaded customer's FrequencyID.
         UpdateVisitFrequencyItems();
        }

      protected override void OnUnloadData()
      {
         base.OnUnloadData();
         // Clearing the prefill keeps one caller's selector input from being applied to the next
         // entity loaded by this presenter.
         _prefilledInfo = null;
      }

      protected override EntityType EntityType
      {
         get { return EntityType.Customer; }
      }

      protected override void OnEntitySet()
      {
         //If is new entity update default values for custom attribute fields that are set to Unspecified,
         //and can be edited in current view - so that validation can take place
         if (View.AllowAddNew && EntityInfo != null)
         {
            // Only fields that have an empty default and are backed by a custom attribute are
            // looked at. Of those, only list and hierarchy attributes whose current value equals
            // the attribute's UnspecifiedID are changed.
            foreach (EntityGroupInfo gInfo in EntityInfo.Groups)
               foreach (EntityFieldInfo fInfo in EntityInfo.GetFields(gInfo))
                  if (TypeHelper.IsEmptyValue(fInfo.DefaultValue) && fInfo.AttributeID.HasValue)
                  {
                     CustomAttributeInfo dataTypeInfo = CustomAttributeInfo.GetByID(fInfo.AttributeID.Value);
                     if (dataTypeInfo.Type == CustomAttributeType.List ||
                      dataTypeInfo.Type == CustomAttributeType.Hierarchy)
                     {
                        var caValue = Entity.GetPropertyValue(fInfo.DataMember) as ICustomAttributeValue;
                        if (caValue != null && dataTypeInfo.UnspecifiedID == (int)caValue.Value)
                           caValue.Value = 0; //default link
                     }
                  }
         }

         // Valid PreferredWeek values become a byte-keyed name map. Convert.ToByte throws for an
         // ID above 255, and ToDictionary throws on duplicate IDs.
         EntityFieldInfo weekFieldInfo = GetEntityField("PreferredWeek");
         if (weekFieldInfo != null)
         {
            Customer.SetPreferredWeeks(
             weekFieldInfo.Values
                  .Where(x => x.IsValid)
                  .ToDictionary(x => Convert.ToByte(x.ID), x => x.Name));
         }

          // Builds a new Address for the entity's ID and makes it the customer's address, even
          // when the street text is empty.
          if (_prefilledInfo != null)
          {
              //save data entered in customer selector (customer name)
              string name = _prefilledInfo.Item1;
              string address = _prefilledInfo.Item2;
              string cityName = _prefilledInfo.Item3;

              Entity.Name = name;
              Address addressInfo = Address.CreateNew(Entity.ID);

              addressInfo.StreetInfo = address;
              if (!string.IsNullOrEmpty(cityName))
              {
                  // Looks the city up by exact name; when several match, the first one returned is
                  // used.
                  City city = City.GetByFilter(City.PropertyEquals("Name", cityName)).FirstOrDefault();
                  if (city == null)
                  {
                      city = City.CreateNew();
                      city.Name = cityName;
                      city.CountyID = 0; //required for new cities

                      // The saved instance replaces the local one, so the address is linked to the
                      // persisted city rather than the unsaved object.
                      city = City.Save(city);
                  }

                  addressInfo.SetCity(city);
              }

              Entity.SetAddress(addressInfo);
          }
      }

      protected override void SetTitle()
      {
         
         // New entities get a customer or owner "new" title from the resources. Existing customers
         // use the base title, while existing owners keep whatever title the caller put on the
         // view, such as the field caption set when the owner view is opened from a customer.
         if (View.AllowAddNew)
            View.Title = View.MetadataType == EntityMetadataType.Customer ? Resources.EntityDetails_NewCustomer : Resources.EntityDetails_NewOwner;
         else if (View.MetadataType == EntityMetadataType.Customer)
            base.SetTitle();
      }

      protected override Customer CreateEntityInstance()
      {
         // In add mode a fresh customer is created; otherwise the customer is loaded by the view's
         // EntityID.
         return View.AllowAddNew ? Customer.CreateNew() : Customer.GetByID(View.EntityID);
      }

      protected override Customer SaveEntityInstance(Customer instance)
      {
         int otherCustomersAffected;
         // The instance returned by the manager replaces the one passed in, and that is what the
         // base presenter receives.
         instance = _customerManager.SaveCustomer(instance, out otherCustomersAffected);
         OtherAffectedCustomers = otherCustomersAffected;
         return instance;
      }

      protected override ValidationResult ValidateField(EntityFieldInfo fieldInfo)
      {
         // Extra checks run only when the base validation passes, so a base error always takes
         // precedence.
         ValidationResult result = base.ValidateField(fieldInfo);
         if (result.IsValid)
         {
            switch (fieldInfo.DataMember)
            {
               case "Name":
                  break;
               case "DaysMask":
               case "DaysMaskList":
                  // ValidateVisitFrequency reports which of the two day items applies to the
                  // current frequency. Its result replaces the base result only for that item. For
                  // example, with a random frequency it names "DaysMaskList", so validating
                  // "DaysMask" keeps the base result.
                  string visitDaysItem;
                  ValidationResult visitResult = ValidateVisitFrequency(out visitDaysItem);
                  if (visitDaysItem == fieldInfo.DataMember)
                     result = visitResult;
                  break;
               case "UniqueCode":
                  // Both code fields go through ValidateCode with their own field info, so
                  // messages use that field's caption and the uniqueness check uses its
                  // DataMember.
                  result = ValidateCode(Entity.UniqueCode, fieldInfo);
                  break;
               case "FiscalCode":
                  result = ValidateCode(Entity.FiscalCode, fieldInfo);
                  break;
               default:
                  if (fieldInfo.AttributeID.HasValue && fieldInfo.Mandatory)
                  {
                     var caValue = Entity.GetPropertyValue(fieldInfo.DataMember) as IValueComponent;
                  }
                  break;
            }
         }
         return result;
      }

      protected override void OnEntityPropertyChanged(string dataMember)
      {
         // A FrequencyID change is handled here instead of in the base handler, which is not
         // called for this member. Item visibility is refreshed and the days error is pushed to
         // the view at once, rather than waiting for field validation.
         if (dataMember == "FrequencyID")
         {                  
            UpdateVisitFrequencyItems();

            //Force validation of visit frequency/days - to show any error that might appear
            string dataItem;
            ValidationResult result = ValidateVisitFrequency(out dataItem);
            View.SetItemError(dataItem, result.Message);
         }
         else
            base.OnEntityPropertyChanged(dataMember);
      }

      protected override async Task ShowLinkedEntityAsync(string dataMember)
      {
         Log.Info("Showing entity for dataMember = {0}", dataMember);

         // The field info for the clicked member supplies the caption and the Editable flag used
         // for each child view.
         EntityFieldInfo dataItemInfo = GetEntityField(dataMember);
         switch (dataMember)
         {
            case "OwnerName":
               // The owner view opens only from a customer screen. It receives this customer, and
               // on any result other than Yes the owner presenter's entity is reset.
               if (View.MetadataType == EntityMetadataType.Customer)
               {
                  using (IOwnerDetailView ownerView = GetView<IOwnerDetailView>())
                  {
                     ownerView.Title = dataItemInfo.Caption;
                     ownerView.AllowAddNew = View.AllowAddNew;
                     ownerView.AllowUpdate = View.AllowUpdate;
                     ownerView.MetadataType = EntityMetadataType.Owner;

                     ownerView.EntityID = Entity.OwnerID;
                     ownerView.Customer = Entity;

                     // The outcome is decided by the child view's SavingResult, not by the value
                     // returned from DisplayPresentationViewAsync.
                     ViewResult result = await View.DisplayPresentationViewAsync(ownerView,
                                                                                 (ownerView.AllowUpdate ? PredefinedButtons.OK : PredefinedButtons.None) | PredefinedButtons.Cancel);

                     IEntityDetailPresenter ownerPresenter = (IEntityDetailPresenter)ownerView.Presenter;
                     if (ownerView.SavingResult == ViewResult.Yes)
                     {
                        Customer owner = ownerPresenter.Entity as Customer;
                        Entity.SetOwner(owner);
                     }
                     else
                        ownerPresenter.ResetEntity();
                  }
               }
               break;
            case "AddressInfo":
               using (IAddressView infoView = GetView<IAddressView>())
               {
                  infoView.Title = dataItemInfo.Caption;
                  // Adding is also allowed when the customer's current address has not been saved
                  // yet (State is New), even though the customer itself already exists.
                  infoView.AllowAddNew = View.AllowAddNew || Entity.Address.State == ObjectState.New;
                  infoView.AllowUpdate = dataItemInfo.Editable;
                  infoView.MetadataType = View.MetadataType;
                  infoView.Customer = Entity;

                  ViewResult result = await View.DisplayPresentationViewAsync(infoView,
                                                                               (infoView.AllowUpdate ? PredefinedButtons.OK : PredefinedButtons.None) | PredefinedButtons.Cancel);

                  IEntityDetailPresenter infoPresenter = (IEntityDetailPresenter)infoView.Presenter;
                  if (infoView.SavingResult == ViewResult.Yes)
                  {
                     Address address = infoPresenter.Entity as Address;
                     Entity.SetAddress(address);
                  }
                  else
                     infoPresenter.ResetEntity();
               }
               break;
            case "ContactInfo":
               // A read-only field with no contacts has nothing to show, so no view is opened.
               if (!dataItemInfo.Editable && Entity.Contacts.Count == 0)
                  break; //no data

               using (IContactsView contactsView = GetView<IContactsView>())
               {
                  contactsView.Title = dataItemInfo.Caption;
                  contactsView.AllowAddNew = View.AllowAddNew;
                  contactsView.AllowUpdate = dataItemInfo.Editable;
                  contactsView.MetadataType = View.MetadataType;
                  contactsView.Customer = Entity;

                  ViewResult result = await View.DisplayPresentationViewAsync(contactsView,
                                                                               (contactsView.AllowUpdate ? PredefinedButtons.OK : PredefinedButtons.None) | PredefinedButtons.Cancel);

                  ContactsPresenter contactsPresenter = (ContactsPresenter)contactsView.Presenter;
                  if (contactsView.SavingResult == ViewResult.Yes)
                  {
                     ContactCollection contacts = contactsPresenter.Contacts;
                     Entity.SetContacts(contacts);
                  }
                  else
                     contactsPresenter.ResetContacts();
               }
               break;
            case "DaysMask":
            case "DaysMaskList":
               // A customer with a list of day masks edits a copy of that list. A single mask is
               // wrapped in a one-entry list under key 0, so the same view serves both, and on
               // save key 0 is read back. Because a copy is edited, cancelling leaves the entity
               // unchanged.
               bool customerHasCustomDays = dataMember == "DaysMaskList";

               using (IVisitDaysView visitDaysView = GetView<IVisitDaysView>())
               {
                  visitDaysView.Title = dataItemInfo.Caption;
                  visitDaysView.AllowUpdate = dataItemInfo.Editable;
                  visitDaysView.DaysMaskList = customerHasCustomDays
                                                  ? new DaysMaskList(Entity.DaysMaskList)
                                                  : new DaysMaskList(new Dictionary<byte, Days>
                                                                          {
                                                                             { 0, Entity.DaysMask }
                                                                          }, null);

                  ViewResult result = await View.DisplayPresentationViewAsync(visitDaysView,
                                                                              (visitDaysView.AllowUpdate ? PredefinedButtons.OK : PredefinedButtons.None) | PredefinedButtons.Cancel,
                                                                              PresentationMode.Default);
                  if (visitDaysView.SavingResult == ViewResult.Yes)
                  {
                     if (!customerHasCustomDays)
                        Entity.DaysMask = visitDaysView.DaysMaskList.DaysMask[0];
                     else
                        Entity.DaysMaskList = visitDaysView.DaysMaskList;
                  }
               }
               break;
            case "DeliveryAddress":
               if (!dataItemInfo.Editable && Entity.DeliveryAddresses.Count == 0)
                  break; //no data

               using (IDeliveryAddressesView daView = GetView<IDeliveryAddressesView>())
               {
                  daView.Title = dataItemInfo.Caption;
                  daView.AllowAddNew = dataItemInfo.Editable;
                  daView.AllowUpdate = dataItemInfo.Editable;
                  daView.MetadataType = View.MetadataType;
                  daView.Customer = Entity;

                  ViewResult result = await View.DisplayPresentationViewAsync(daView,
                                                                              (daView.AllowUpdate ? PredefinedButtons.OK : PredefinedButtons.None) | PredefinedButtons.Cancel);

                  // The delivery addresses are copied onto the customer only on Yes, but the
                  // presenter is reset in both cases.
                  DeliveryAddressesPresenter delAddrPresenter = (DeliveryAddressesPresenter)daView.Presenter;
                  if (daView.SavingResult == ViewResult.Yes)
                  {
                     DeliveryAddressCollection da = delAddrPresenter.DeliveryAddresses;
                     Entity.SetDeliveryAddresses(da);
                  }
                  delAddrPresenter.ResetDeliveryAddresses();
               }
               break;
         }
      }
     
      #endregion
      
      #region Private helpers

      /// <summary>
      /// A null or empty code is valid. Otherwise the trimmed code is checked. When the default
      /// country is Romania, a code equal to "RO" on its own is rejected, and a leading "RO" is
      /// stripped, so "RO12345" is checked as "12345". Format and uniqueness checks run only when
      /// the CustomerCodeValidation setting is on, which it is not by default. The code must then
      /// pass either the unique-code or the personal-code format check, and it must be unique for
      /// the owner and field.
      /// </summary>
      private ValidationResult ValidateCode(string code, EntityFieldInfo fieldInfo)
      {
         ValidationResult result = new ValidationResult(true, null);
         if (!string.IsNullOrEmpty(code))
         {
            string value = code.Trim();

            //Verify for RO*
            if (ApplicationContext.Current.DefaultCountry == Country.Romania)
            {
               if (string.Compare(value, "RO", StringComparison.OrdinalIgnoreCase) == 0)
               {
                  result.IsValid = false;
                  result.Message = string.Format(Resources.CustomerDetails_InvalidCode, fieldInfo.Caption);
               }
               else if (value.StartsWith("RO", StringComparison.OrdinalIgnoreCase))
                  value = value.Substring(2);
            }

            //Validate code/id
            if (result.IsValid)
            {
               //if code validation set in config
               if (ApplicationContext.Current.GetSetting<bool>("CustomerCodeValidation", false))
               {
                  //might be CUI, CIF or ID, depending on local settings partner type
                  if (!ValidationHelper.IsValidCustomerUniqueCode(value, ApplicationContext.Current.DefaultCountry) &&
                      !ValidationHelper.IsValidPersonalCode(value, ApplicationContext.Current.DefaultCountry))
                  {
                     result.IsValid = false;
                     result.Message = string.Format(Resources.CustomerDetails_InvalidCode, fieldInfo.Caption);
                  }
                  else if (!_customerManager.IsFiscalInformationUnique(Entity.OwnerID, value, fieldInfo.DataMember))
                  {
                     result.IsValid = false;
                     result.Message = string.Format(Resources.CustomerDetails_DuplicateCode, fieldInfo.Caption);
                  }
               }
            }
         }
         return result;
      }
      /// <summary>
      /// When the frequency is not found, the result is valid and dataMember stays null. For a
      /// fixed frequency, the number of Days flags set in DaysMask must equal the frequency's day
      /// count. For example, a two-day frequency with three days ticked fails with the "more days"
      /// message, formatted with 2. A count of 0 or 1 selects the "no day" or "one day" message
      /// instead. For a random frequency, DaysMaskList must not be empty.
      /// </summary>
      private ValidationResult ValidateVisitFrequency(out string dataMember)
      {
         ValidationResult result = new ValidationResult(true, null);
         dataMember = null;

         VisitFrequency freq = VisitFrequency.GetByID(Entity.FrequencyID);
         if (freq != null)
         {
            dataMember = (freq.IsRandom ? "DaysMaskList" : "DaysMask");
            if (!freq.IsRandom)
            {
               int separateDays = TypeHelper.GetEnumFlags(typeof(Days), Entity.DaysMask).Length;
               int freqDays = freq.GetDaysCount();
               if (separateDays != freqDays)
               {
                  result.IsValid = false;
                  result.Message = freqDays > 1
                                      ? string.Format(Resources.VisitDays_MoreDaysSelection, freqDays)
                                      : (freqDays == 0 ? Resources.VisitDays_NoDaySelection : Resources.VisitDays_OneDaySelection);
               }
            }
            else
            {
               if (Entity.DaysMaskList.IsEmpty)
               {
                  result.IsValid = false;
                  result.Message = Resources.VisitDays_AtLeastOneDaySelection;
               }
            }
         }
         return result;
      }
      /// <summary>
      /// The DaysMask field's Visible flag governs both day items. DaysMask shows for a non-random
      /// frequency whose Value is non-zero, and DaysMaskList shows for a random one. PreferredWeek
      /// is visible when Value is above 0 but enabled only above 1, so a frequency of 1 shows it
      /// disabled.
      /// </summary>
      private void UpdateVisitFrequencyItems()
      {
         //Control visit days maks edit box with respect to visit frequency value and editable state
         VisitFrequency selectedFrequency = VisitFrequency.GetByID(Entity.FrequencyID);
         EntityFieldInfo visitDaysInfo = GetEntityField("DaysMask");

         // The layout updates are wrapped in Begin/EndUpdateLayout so the view applies all four
         // changes as one batch.
         View.BeginUpdateLayout(false);

         View.SetItemVisible("DaysMask", visitDaysInfo.Visible && selectedFrequency != null && selectedFrequency.Value != decimal.Zero && !selectedFrequency.IsRandom);
         View.SetItemVisible("DaysMaskList", visitDaysInfo.Visible && selectedFrequency != null && selectedFrequency.IsRandom);

         //Control week of month option (for freq > 0)
         View.SetItemVisible("PreferredWeek", selectedFrequency != null && selectedFrequency.Value > 0);
         View.SetItemEnabled("PreferredWeek", selectedFrequency != null && selectedFrequency.Value > 1);

         View.EndUpdateLayout(false);
      }
      #endregion
    }
}
