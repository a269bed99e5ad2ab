/*
 * Shows one questionnaire result as a list row, with display text and sort values computed from
 * the wrapped result. Two static switches, shared by every instance, decide whether the customer
 * name is shown and whether dates show only the time, so changing either one affects all rows at
 * once. The string constants name the bindable properties. GetCustomSortValue maps those names to
 * raw values, so sorting uses dates and flags rather than formatted text.
 */
using System;

using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Model.Customers;
using Fenrovo.Taltedex.Business.Model.Organization;
using Fenrovo.Taltedex.Business.Model.Questionnaires;

namespace Fenrovo.Taltedex.Presenters.Questionnaires
{
    public class QuestionnaireResultRowItem : RowItem<QuestionnaireResultRowItem, QuestionnaireResult>
    {

        #region Properties

        public const string CustomerNameProperty = "CustomerName";
        public const string QuestionnaireNameProperty = "QuestionnaireName";
        public const string NameProperty = "Name";
        public const string ResultDateWithoutTimeProperty = "ResultDateWithoutTime";
        public const string ResultDateProperty = "ResultDate";

        /// <summary>
        /// Static, so one setting applies to every row. When it is false, ResultDateFormat shows
        /// both date and time.
        /// </summary>
        public static bool ShowOnlyTime = true;
        public const string ResultTimeFormatProperty = "ResultTimeFormat";
        public const string ResultDateTimeFormatProperty = "ResultTimeDateFormat";

        /// <summary>
        /// When false, CustomerName returns an empty string for every row, so sorting by customer
        /// name also treats all rows as equal.
        /// </summary>
        public static bool ShowCustomerName = true;

        public const string IsSynchronizedProperty = "IsSynchronized";

        #endregion // Properties


        #region Constructors

        public QuestionnaireResultRowItem()
        {
        }

        public QuestionnaireResultRowItem(QuestionnaireResult questionnaireResult)
            : base(questionnaireResult)
        {
        }

        #endregion // Constructors


        public string CustomerName
        {
            get
            {
                // Returns null, not an empty string, when the result has no customer info.
                if (!ShowCustomerName) return string.Empty;

                return this.BusinessObject.CustomerInfo?.Name;
            }
        }

        public string ResultDateFormat
        {
            get
            {
                if (ShowOnlyTime)
                {
                    return Utilities.FormatShortTime(this.BusinessObject.ResultDate);
                }

                return Utilities.FormatShortDateAndTime(this.BusinessObject.ResultDate, true);
            }
        }

        public string QuestionnaireName
        {
            get
            {
                // The short name wins when it is set. Otherwise the full questionnaire name is
                // used.
                if (!string.IsNullOrEmpty(this.BusinessObject.Questionnaire.ShortName))
                {
                    return this.BusinessObject.Questionnaire.ShortName;
                }

                return this.BusinessObject.Questionnaire.Name;
            }
        }

        public string Name
        {
            get
            {
                // Uses the same short-name preference as QuestionnaireName. The employee is
                // appended in parentheses only when the result was recorded by someone other than
                // the current employee, for example "Audit (employee name)". The employee lookup
                // runs on every read.
                string name = string.IsNullOrEmpty(BusinessObject.Questionnaire.ShortName)
                    ? BusinessObject.Questionnaire.Name
                    : BusinessObject.Questionnaire.ShortName;
                Employee employee = null;
                if ((BusinessObject.EmployeeID != null))
                {
                    // Results of the current employee skip the lookup, so no name is added for
                    // them.
                    if (BusinessObject.EmployeeID.Value != ApplicationContext.Current.CurrentEmployeeInfo.ID)
                    {
                        employee = Employee.GetByID(BusinessObject.EmployeeID.Value);
                    }
                }
                if ((null != employee))
                {
                    return $"{name} ({employee.Name})";
                }
                return name;
            }
        }

        public string EmployeeName
        {
            get
            {
                Employee employee = null;
                if ((BusinessObject.EmployeeID != null))
                {
                    if (BusinessObject.EmployeeID.Value != ApplicationContext.Current.CurrentEmployeeInfo.ID)
                    {
                        employee = Employee.GetByID(BusinessObject.EmployeeID.Value);
                    }
                }

                // Null both when the result has no employee and when it belongs to the current
                // employee.
                return employee != null ? employee.Name : null;
            }
        }
        public DateTime ResultDateWithoutTime
        {
            get { return BusinessObject.ResultDate.Date; }
        }
        public DateTime ResultDate
        {
            get { return BusinessObject.ResultDate; }
        }

        public bool IsSynchronized
        {
            get { return BusinessObject.IsSynchronized; }
        }

        #region Methods

        /// <summary>
        /// Returns comparable values for the listed property names. Both date columns sort on the
        /// full ResultDate, so results order by date and time even when the displayed text shows
        /// only the time. Any other name falls back to the base sort.
        /// </summary>
        public override object GetCustomSortValue(System.ComponentModel.PropertyDescriptor descriptor)
        {
            switch (descriptor.Name)
            {
                case NameProperty:
                    return this.Name;
                case CustomerNameProperty:
                    return this.CustomerName;
                case ResultDateTimeFormatProperty:
                    return this.BusinessObject.ResultDate;
                case ResultTimeFormatProperty:
                    return this.BusinessObject.ResultDate;
                case IsSynchronizedProperty:
                    return this.BusinessObject.IsSynchronized;
            }

            return base.GetCustomSortValue(descriptor);
        }

        #endregion // Methods

    }
}
