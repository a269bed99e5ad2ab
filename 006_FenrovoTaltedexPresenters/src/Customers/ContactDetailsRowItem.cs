/*
 * Wraps a Sale so its four contact fields can be edited and checked one by one. Each setter stores
 * the value, records a message for its property (or an empty string when valid), writes the value
 * through to the Sale and raises a change notice. The constructor fills all four fields at once,
 * so errors are known before the user types anything. HasChanges reports unsaved edits or open
 * errors.
 */
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Sales;
using Fenrovo.Taltedex.Presenters.Properties;

namespace Fenrovo.Taltedex.Presenters.Customers
{
    public class ContactDetailsRowItem : RowItem<ContactDetailsRowItem, Sale>
    {
        private string _name;
        private string _cnp;
        private string _phone;
        private string _email;

        /// <summary>
        /// Error and change-notice keys; ContactDetailsPresenter binds its fields by these same
        /// names.
        /// </summary>
        public const string ContactNameProperty = "ContactName";
        public const string ContactPersonalCodeProperty = "ContactPersonalCode";
        public const string ContactPhoneProperty = "ContactPhone";
        public const string ContactEmailProperty = "ContactEmail";
        /// <summary>
        /// Limit for the personal code; a longer value is rejected before its content is checked.
        /// </summary>
        public const int PersonalCodeMaxLength = 13;
        public const int ContactNameMaxLength = 50;

        #region --- Constructors ---

        public ContactDetailsRowItem(Sale sale) 
            : base(sale)
        {
            Initialize();
        }

        #endregion

        #region --- Public Properties ---

        public string ContactName
        {
            get { return _name; }
            set
            {
                _name = value;
                // Name is mandatory: null or empty gets the empty-string message, and 51
                // characters gets the length message naming the limit of 50.
                if (string.IsNullOrEmpty(_name))
                {
                    SetPropertyError(ContactNameProperty,
                        string.Format(Resources.ValidationMessages_NullOrEmptyString, Resources.CustomPdf_Fullname));
                }
                else if (_name.Length > ContactNameMaxLength)
                {
                    SetPropertyError(ContactNameProperty,
                        string.Format(Resources.ValidationMessages_InvalidPropertyLength, Resources.CustomPdf_Fullname, ContactNameMaxLength));
                }
                else
                {
                    SetPropertyError(ContactNameProperty, string.Empty);
                }

                // The value is written to the Sale even when it fails validation.
                BusinessObject.ContactName = value;
                OnPropertyChanged(ContactNameProperty);
            }
        }

        public string ContactPersonalCode
        {
            get { return _cnp; }
            set
            {
                _cnp = value;
                // Checks run in order and stop at the first failure: a 14-character code gets only
                // the length message, and the country-specific check runs only on values of 13
                // characters or fewer.
                if (string.IsNullOrEmpty(_cnp))
                {
                    SetPropertyError(ContactPersonalCodeProperty,
                        string.Format(Resources.ValidationMessages_NullOrEmptyString, Resources.CustomPdf_CNP));
                }
                else if (_cnp.Length > PersonalCodeMaxLength)
                {
                    SetPropertyError(ContactPersonalCodeProperty,
                        string.Format(Resources.ValidationMessages_InvalidPropertyLength, Resources.CustomPdf_CNP, PersonalCodeMaxLength));
                }
                else if (!ValidationHelper.IsValidPersonalCode(_cnp, Country.Romania))
                {
                    SetPropertyError(ContactPersonalCodeProperty,
                        string.Format(Resources.ValidationMessages_InvalidArgumentValue, _cnp, Resources.CustomPdf_CNP));
                }
                else
                {
                    SetPropertyError(ContactPersonalCodeProperty, string.Empty);
                }

                BusinessObject.ContactPersonalCode = value;
                OnPropertyChanged(ContactPersonalCodeProperty);
            }
        }

        public string ContactPhone
        {
            get { return _phone; }
            set
            {
                _phone = value;
                // Phone is optional; only values over 20 characters are flagged.
                if (!string.IsNullOrEmpty(_phone) && _phone.Length > 20)
                {
                    SetPropertyError(ContactPhoneProperty,
                        string.Format(Resources.ValidationMessages_InvalidPropertyLength, Resources.CustomPdf_PhoneNumber, 20));
                }
                else
                {
                    SetPropertyError(ContactPhoneProperty, string.Empty);
                }

                // The phone number is kept in the Sale's ContactICNumber field.
                BusinessObject.ContactICNumber = value;
                OnPropertyChanged(ContactPhoneProperty);
            }
        }

        public string ContactEmail
        {
            get { return _email; }
            set
            {
                _email = value;
                // Only non-empty values are length-checked; every value, empty ones included, then
                // goes to IsValidEmail.
                if (!string.IsNullOrEmpty(_email) && _email.Length > ContactNameMaxLength)
                {
                    SetPropertyError(ContactEmailProperty,
                        string.Format(Resources.ValidationMessages_InvalidPropertyLength, Resources.CustomPdf_Email, ContactNameMaxLength));
                }
                else if (!ValidationHelper.IsValidEmail(_email))
                {
                    SetPropertyError(ContactEmailProperty,
                        string.Format(Resources.ValidationMessages_InvalidArgumentValue, _email, Resources.CustomPdf_Email));
                }
                else
                {
                    SetPropertyError(ContactEmailProperty, string.Empty);
                }

                // The email is kept in the Sale's ContactICIssuedBy field.
                BusinessObject.ContactICIssuedBy = value;
                OnPropertyChanged(ContactEmailProperty);
            }
        }

        #endregion

        #region --- Private Members

        private void Initialize()
        {
            // If the Sale already carries any contact field, all four are loaded from it as they
            // are.
            if (!string.IsNullOrEmpty(BusinessObject.ContactName) || !string.IsNullOrEmpty(BusinessObject.ContactPersonalCode)
                                                                  || !string.IsNullOrEmpty(BusinessObject.ContactICNumber)
                                                                  || !string.IsNullOrEmpty(BusinessObject.ContactICIssuedBy))
            {
                ContactName = BusinessObject.ContactName;
                ContactPersonalCode = BusinessObject.ContactPersonalCode;
                ContactPhone = BusinessObject.ContactICNumber;
                ContactEmail = BusinessObject.ContactICIssuedBy;
                return;
            }

            // Introduce the client as pre-filled contact person.
            Business.Model.Customers.Contact contact = null;
            // Reached only when all four Sale fields are empty; the first contact of the sale's
            // customer is then used as the default.
            if (string.IsNullOrEmpty(BusinessObject.ContactName))
            {
                // The customer is loaded by the Sale's CustomerID and disposed once its first
                // contact has been read.
                using (var customer = Business.Model.Customers.Customer.GetByID(BusinessObject.CustomerID))
                {
                    if (customer.Contacts.Count > 0) contact = customer.Contacts[0];
                }
            }

            if (contact != null)
            {
                ContactName = contact.Name;
                // The contact's OtherInfo fills the personal code field and is validated like a
                // typed value.
                ContactPersonalCode = contact.OtherInfo;
                ContactPhone = contact.Phone;
                ContactEmail = contact.Email;
            }
            else
            {
                // With no contact, the empty Sale fields still go through the setters, so the
                // mandatory name and code errors are recorded from the start.
                ContactName = BusinessObject.ContactName;
                ContactPersonalCode = BusinessObject.ContactPersonalCode;
                ContactPhone = BusinessObject.ContactICNumber;
                ContactEmail = BusinessObject.ContactICIssuedBy;
            }
        }

        #endregion

        #region --- Public Members ---

        public bool HasChanges()
        {
            return BusinessObject.State != ObjectState.Unchanged || HasErrors;
        }

        #endregion
    }
}
