/*
 * Edits a customer's owner in a detail form built on CustomerDetailPresenter, working on a deep
 * copy of the owner rather than the owner itself. _currentEntityID tracks which owner is shown. It
 * is set when the copy is made, when another owner is picked from the owners list, and when
 * changes are rejected. Comparing it with the view's EntityID lets IsDataChanged report a switched
 * owner even when no field changed. SaveEntityInstance returns the instance unchanged and does no
 * storing of its own.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.Taltedex.Business.Interfaces;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Common;
using Fenrovo.Taltedex.Business.Model.Customers;
using Fenrovo.Taltedex.Presenters.Properties;
namespace Fenrovo.Taltedex.Presenters.Customers {
  public class OwnerDetailPresenter : CustomerDetailPresenter {
    #region Fields

    private int _currentEntityID;

    #endregion
    #region Constructor

    public OwnerDetailPresenter(ICustomerManager customerManager) : base(customerManager) { }

    #endregion
    #region Overriden methods

    public override void ConfigureView() {
      base.ConfigureView();
      View.SavingConfirmationMessage = Resources.CommonTexts_KeepDataChangesConfirmation;
    } // ConfigureView

    /// <summary>
    /// Clones the view customer's owner. AcceptChanges is skipped when the owner is in the New
    /// state, so only an existing owner's copy has its changes accepted.
    /// </summary>
    protected override Customer CreateEntityInstance() {
      var customer = ((IOwnerDetailView)View).Customer;
      var instance = customer.Owner.DeepClone();
      if (customer.Owner.State != ObjectState.New)
        instance.AcceptChanges();
      _currentEntityID = instance.ID;
      return instance;
    } // CreateEntityInstance

    /// <summary>
    /// This runs only when adding is allowed. For each field with no default value that is bound to
    /// a Boolean or List custom attribute, a value equal to the attribute's UnspecifiedID is reset
    /// to 0. For example, with UnspecifiedID 7 a stored 7 becomes 0, and any other value is kept.
    /// </summary>
    protected override void OnEntitySet() {
      if (View.AllowAddNew && EntityInfo != null) {
        foreach (var groupInfo in EntityInfo.Groups) {
          foreach (var customerDetailField in EntityInfo.GetFields(groupInfo)) {
            if (TypeHelper.IsEmptyValue(customerDetailField.DefaultValue)) {
              int? attributeId = customerDetailField.AttributeID;
              if (attributeId != null) {
                attributeId = customerDetailField.AttributeID;
                var attribute = CustomAttributeInfo.GetByID(attributeId.Value);
                if (attribute.Type == CustomAttributeType.Boolean || attribute.Type == CustomAttributeType.List) {
                  var customAttributeValue = Entity.GetPropertyValue(customerDetailField.DataMember) as ICustomAttributeValue;
                  if (customAttributeValue != null) {
                    attributeId = attribute.UnspecifiedID;
                    if (attributeId == (int)customAttributeValue.Value)
                      customAttributeValue.Value = 0;
                  }
                }
              }
            }
          }
        }
      }
    } // OnEntitySet

    protected override Customer SaveEntityInstance(Customer instance) {
      return instance;
    } // SaveEntityInstance

    public override bool IsDataChanged() {
      // Also true when the view points at a different entity than the tracked one, as after
      // switching owner.
      return base.IsDataChanged() || View.EntityID != _currentEntityID;
    } // IsDataChanged

    public override void RejectDataChanges() {
      base.RejectDataChanges();
      // Resyncs the tracked ID with the view, so the rejected state no longer counts as a switch.
      _currentEntityID = View.EntityID;
    } // RejectDataChanges

    protected override async Task ShowLinkedEntityAsync(string dataMember) {
      // Only the OwnerName field opens the owners list, and only when that field is editable.
      // Every other member goes to the base handler.
      if (dataMember == "OwnerName") {
        if (GetEntityField(dataMember).Editable)
          using (var ownersView = GetView<IOwnersListView>()) {
            ownersView.SelectionMode = SelectionMode.Single;
            ownersView.DelayLoad = true;
            if (await View.DisplayPresentationViewAsync(ownersView) == ViewResult.OK) {
              var owner = ownersView.GetSelectedItems().FirstOrDefault() as OwnerInfoRowItem;
              // Picking the owner already shown does nothing. Otherwise the chosen customer
              // becomes the entity and its ID is tracked.
              if (owner != null && Entity.ID != owner.ID) {
                await SetEntityAsync(Customer.GetByID(owner.ID));
                _currentEntityID = Entity.ID;
              }
          }
        }
      } else {
        await base.ShowLinkedEntityAsync(dataMember);
      }
    } // ShowLinkedEntityAsync

    #endregion
  } // OwnerDetailPresenter
} // Fenrovo.Taltedex.Presenters.Customers
