/*
 * Shows a customer's contacts one at a time in a detail view, working on a deep clone of the
 * customer's contact collection instead of the collection itself. Creating the entity clones the
 * collection and shows its first contact. Moving between contacts goes through an index into the
 * clone: the edited entity is validated and copied back into its slot before the next one is
 * shown. Add and delete are registered as hidden navigation actions, and their visibility is
 * recomputed after each load, rebind and switch. Saving returns the edited entity as it is.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Customers;
using Fenrovo.Taltedex.Presenters.Properties;

namespace Fenrovo.Taltedex.Presenters.Customers
{
    public class ContactsPresenter : EntityDetailPresenter<IContactsView, Contact>
    {
        /// <summary>
        /// Holds -1 while no contact is shown; otherwise it is a position in _contacts.
        /// </summary>
        private int _currentIndex = -1;
        private ContactCollection _contacts;

        private const string NavigationActionNewContact = "NewContact";
        private const string NavigationActionDeleteContact = "DeleteContact";

        public override void ConfigureView()
        {
            base.ConfigureView();
            View.SavingConfirmationMessage = Resources.CommonTexts_KeepDataChangesConfirmation;
            // Both actions start hidden, and UpdateActions decides their visibility once data is
            // loaded.
            View.AddNavigationActions(new[]{
                new NavigationAction(NavigationActionNewContact, null, null, "ActionNewContact")
                    {AlwaysShown = true, Visible = false},
                new NavigationAction(NavigationActionDeleteContact, null, null, "ActionDeleteContact")
                    {AlwaysShown = true, Visible = false}
            }, null);
        }

        protected override EntityType EntityType => EntityType.Contact;

        protected override Contact CreateEntityInstance()
        {
            _currentIndex = -1;
            // Cloning keeps edits away from View.Customer.Contacts until something else copies
            // them over.
            _contacts = View.Customer.Contacts.DeepClone();
            // Accepting changes makes the cloned state the baseline, so HasChanges and
            // RejectChanges below only see edits made here. An empty collection returns null and
            // leaves the index at -1.
            _contacts.AcceptChanges();
            if (_contacts.Count > 0)
            {
                _currentIndex = 0;
                return _contacts[0];
            }
            return null;
        }

        protected override Contact SaveEntityInstance(Contact instance)
        {
            // Simply return modified entity.
            return instance;
        }

        public override bool IsDataChanged()
        {
            // Counts as changed when either the shown entity or the collection has been edited,
            // added to or removed from.
            return base.IsDataChanged() || _contacts.HasChanges();
        }

        public override void RejectDataChanges()
        {
            base.RejectDataChanges();
            _contacts.RejectChanges();
        }

        protected override async Task OnLoadDataAsync()
        {
            await base.OnLoadDataAsync();
            UpdateActions();
        }

        public override void RebindData()
        {
            base.RebindData();
            UpdateActions();
        }

        protected override void SetTitle()
        {
            // No title needed.            
        }

        protected override Task ShowLinkedEntityAsync(string dataMember)
        {
            return Task.CompletedTask;
        }

        public override Task PerformActionAsync(NavigationAction action)
        {
            switch (action.Name)
            {
                case NavigationActionNewContact: return AddNewContact();
                case NavigationActionDeleteContact: return DeleteCurrentContact();
                default: return base.PerformActionAsync(action);
            }
        }

        #region Properties

        public ContactCollection Contacts => _contacts;

        public int CurrentContactIndex => _currentIndex;

        #endregion

        #region Methods

        private void UpdateActions()
        {
            // With 3 contacts at index 0, previous is false, next is true and the position reads
            // "1 / 3".
            var canShowPrevious = _currentIndex > 0 && _currentIndex < _contacts.Count;
            var canShowNext = _currentIndex >= 0 && _currentIndex < _contacts.Count - 1;
            var position = _contacts.Count > 0 ? string.Format("{0} / {1}", _currentIndex + 1, _contacts.Count) : string.Empty;
            View.UpdateNavigation(canShowPrevious, canShowNext, position);

            View.SuppressNavigationActionsChangeNotifications = true;
            View.GetNavigationAction(NavigationActionNewContact).Visible = View.AllowUpdate;
            // Delete is offered only while a contact is shown and that contact is not
            // synchronized.
            View.GetNavigationAction(NavigationActionDeleteContact).Visible = View.AllowUpdate && Entity != null && !Entity.IsSynchronized;
            View.SuppressNavigationActionsChangeNotifications = false;
        }

        private async Task AddNewContact()
        {
            // The current contact must pass validation first. The new contact is then shown
            // without validating again.
            var validation = await ValidateDataAsync();
            if (validation.IsValid)
            {
                var contact = Contact.CreateNew();
                // Adds the current count to the ID from CreateNew, so with 2 contacts the new ID
                // is raised by 2.
                contact.ID += _contacts.Count;
                _contacts.Add(contact);
                await ShowContactAsync(_contacts.Count - 1, false);
            }
            else if (!string.IsNullOrEmpty(validation.Message))
            {
                await View.ShowWarningAsync(validation.Message, null);
            }
        }

        private async Task DeleteCurrentContact()
        {
            var result = await View.ShowYesNoQuestionAsync(Resources.Customers_DeleteContactConfirmation, null);
            if (result == ViewResult.Yes)
            {
                // Marking the entity deleted makes ShowContactAsync skip the copy-back, whose slot
                // now holds another contact or lies past the end.
                Entity.SetDeleted();
                _contacts.RemoveAt(_currentIndex);
                // Deleting index 2 of 3 moves to index 1. Deleting the only contact gives -1,
                // which is out of range, so the view is cleared.
                var nextIndex = _currentIndex - 1;
                if (nextIndex < 0 && _contacts.Count > 0)
                {
                    nextIndex = 0;
                }
                if (nextIndex == _currentIndex)
                {
                    // Deleting index 0 of 3 makes the next index 0 as well, and the reset stops
                    // ShowContactAsync from treating it as the same contact and doing nothing.
                    _currentIndex = -1;
                }
                await ShowContactAsync(nextIndex, false);
            }
        }

        public async Task ShowPreviousContactAsync()
        {
            await ShowContactAsync(_currentIndex - 1, true);
        }

        public async Task ShowNextContactAsync()
        {
            await ShowContactAsync(_currentIndex + 1, true);
        }
        /// <summary>
        /// Requesting the index already shown does nothing. An index out of range clears the entity
        /// and sets the index to -1.
        /// </summary>
        public async Task ShowContactAsync(int index, bool validateCurrent)
        {
            if (_currentIndex != index)
            {
                if (index >= 0 && index < _contacts.Count)
                {
                    var validation = validateCurrent ? await ValidateDataAsync() : new ValidationResult(true, null);
                    if (validation.IsValid)
                    {
                        if (_currentIndex != -1 && Entity != null && Entity.State != ObjectState.Deleted)
                        {
                            // A clone of the edited entity replaces the stored contact, so the
                            // edits survive moving away.
                            _contacts[_currentIndex] = Entity.DeepClone();
                        }
                        _currentIndex = index;
                        await SetEntityAsync(_contacts[_currentIndex]);
                        UpdateActions();
                    }
                    else if (!string.IsNullOrEmpty(validation.Message))
                    {
                        await View.ShowWarningAsync(validation.Message, null);
                    }
                }
                else
                {
                    _currentIndex = -1;
                    await SetEntityAsync(null);
                    UpdateActions();
                }
            }
        }

        public void ResetContacts()
        {
            ResetEntity();
            // Disposes the cloned collection and sets it to null. CreateEntityInstance builds a
            // new one on the next load.
            DisposeHelper.DisposeAndNullify(ref _contacts);
            _currentIndex = -1;
        }

        #endregion
    }
}
