/*
 * Represents one questionnaire row for a product question, pairing a QuestionProductInfo with the
 * current and previous ProductResult for one product. The static ProductInfoResults and
 * HistoryProductInfoResults dictionaries are shared by every row and must be filled before
 * LoadProductResults runs, because that method reads its info results from them. After loading,
 * SaveResult writes answers and the getters read the current and history values.
 * GetQuestionPropertyName and TryGetQuestionID turn a row ID into a "QPI_" name and back.
 */
using System;
using System.Collections.Generic;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Organization;
using Fenrovo.Taltedex.Business.Model.Questionnaires;

namespace Fenrovo.Taltedex.Presenters.Questionnaires
{
    public class QuestionProductRowItem : RowItem<QuestionProductRowItem,QuestionProductInfo>
    {
        /// <summary>
        /// Product the answers belong to; paired with an info result to find the ProductResult.
        /// </summary>
        private int _productID;
        /// <summary>
        /// Stay null when the static dictionaries hold no entry for this question's ID.
        /// </summary>
        private ProductInfoResult _productInfoResult;
        private ProductInfoResult _historyProductInfoResult;
        /// <summary>
        /// _result is the answer being edited; _resultHistory is the previous answer, used only for
        /// display.
        /// </summary>
        private ProductResult _result;
        private ProductResult _resultHistory;

        /// <summary>
        /// The Key is QuestionProductInfo ID and value is 
        /// its corresponding ProductInfoResult
        /// </summary>
        public static IDictionary<int,ProductInfoResult> ProductInfoResults;
        /// <summary>
        /// The Key is QuestionProductInfo ID and value is 
        /// its corresponding ProductInfoResult (from the last result)
        /// </summary>
        public static IDictionary<int, ProductInfoResult> HistoryProductInfoResults;

        public QuestionProductRowItem()
        {
            
        }

        /// <summary>
        /// Only a mandatory value of 2 marks the row mandatory; 0 or 1 give false.
        /// </summary>
        public QuestionProductRowItem(int productInfoID, int productID, byte mandatory) 
            : base(QuestionProductInfo.GetByID(productInfoID))
        {
            AnswerType = this.BusinessObject.AnswerClass.AnswerType;
            IsMandatory = mandatory==2; //2=Mandatory
            _productID = productID;
        }

        /// <summary>
        /// Rows built from an info object are never mandatory.
        /// </summary>
        public QuestionProductRowItem(QuestionProductInfo productInfo,int productID):base(productInfo)
        {
            AnswerType = this.BusinessObject.AnswerClass.AnswerType;
            IsMandatory = false;
            _productID = productID;
        }

        public void LoadProductResults()
        {
            // TryGetValue leaves the field null on a missing key, and that null is passed on to
            // GetByInfoResultAndProductID.
            ProductInfoResults.TryGetValue(this.BusinessObject.ID, out _productInfoResult);
            HistoryProductInfoResults.TryGetValue(this.BusinessObject.ID, out _historyProductInfoResult);
            _result = ProductResult.GetByInfoResultAndProductID(_productInfoResult, _productID);
            _resultHistory =
                ProductResult.GetByInfoResultAndProductID(_historyProductInfoResult, _productID);

            //If the product result is still not found then save the 
            //default response value and get the result
            if(_result == null) _result = ProductResult.SaveDefaultResult(_productInfoResult, _productID);
        }

        public AnswerTypes AnswerType { get; private set; }
        public bool IsMandatory { get; private set; }

        /// <summary>
        /// Integer and Real both map to decimal?, check and radio variants share CheckedValues, and
        /// any unlisted answer type falls back to string.
        /// </summary>
        public Type ResponseValueType
        {
            get
            {
                switch (AnswerType)
                {
                    case AnswerTypes.Text:
                    case AnswerTypes.BigText:
                    case AnswerTypes.Barcode:
                    case AnswerTypes.BarcodeIn:
                    case AnswerTypes.BarcodeOut:
                        return typeof(string);
                    case AnswerTypes.Integer:
                        return typeof(decimal?);
                    case AnswerTypes.Real:
                        return typeof(decimal?);
                    case AnswerTypes.Date:
                    case AnswerTypes.Time:
                        return typeof(DateTime);
                    case AnswerTypes.List:
                        return typeof(int);
                    case AnswerTypes.Check:
                    case AnswerTypes.CheckTitle:
                    case AnswerTypes.CheckText:
                        return typeof(CheckedValues);
                    case AnswerTypes.Radio:
                    case AnswerTypes.RadioTitle:
                    case AnswerTypes.RadioText:
                        return typeof(CheckedValues);
                    default:
                        return typeof(string);
                }
            }
        }

        /// <summary>
        /// Creates a result first if none was loaded, so a value can be saved even before
        /// LoadProductResults.
        /// </summary>
        public void SaveResult(object result)
        {
            if (_result == null)
                _result = ProductResult.CreateProductResult(_productInfoResult, _productID);

            _result.SetResponseValue(result);
            // Reassigned because SaveComplete returns the result that later reads should use.
            _result = ProductResult.SaveComplete(_result);
        }
        public string GetQuestionPropertyName()
        {
            return "QPI_" + this.ID;
        }

        /// <summary>
        /// For example "QPI_42" gives true with id 42, while "QPI_x" or "ABC_1" give false.
        /// </summary>
        public static bool TryGetQuestionID(string propertyName, out int id)
        {
            // Assigned first so the out value is int.MinValue on every false return.
            id = int.MinValue;
            if (!propertyName.StartsWith("QPI_")) return false;

            // Drops the four-character "QPI_" prefix.
            var propertyID = propertyName.Substring(4);

            if (TypeHelper.IsNumeric(propertyID))
            {
                id = Convert.ToInt32(TypeHelper.ConvertValue(propertyID, typeof(int)));
                return true;
            }
            return false;
        }

        /// <summary>
        /// Null when no current result has been loaded or created.
        /// </summary>
        public object GetResponseValue()
        {
            return _result?.GetResponseValue();
        }

        /// <summary>
        /// Gives the previous answer's date, followed by the employee name when someone other than
        /// the current employee answered; null when there is no history or the answer is empty or
        /// deleted.
        /// </summary>
        public string GetHistoryInfo()
        {
            if (_resultHistory != null && !_resultHistory.IsResponseEmptyOrDeleted())
            {
                Employee fromEmployee = null;
                var employeeId = _resultHistory.ProductInfoResult.EmployeeID;
                // An answer with no employee ID, or one by the current employee, shows only the
                // date.
                if (employeeId.HasValue && employeeId.Value != ApplicationContext.Current.CurrentEmployeeInfo.ID)
                    fromEmployee = Employee.GetByID(employeeId.Value);

                return
                    (fromEmployee != null ?
                        string.Format("{0} {1}", Utilities.FormatShortDate(_resultHistory.ProductInfoResult.ResultDate, false, false),
                            fromEmployee.Name) :
                        Utilities.FormatShortDate(_resultHistory.ProductInfoResult.ResultDate, false, false));
            }

            return null;
        }

        /// <summary>
        /// Null when no previous result was found.
        /// </summary>
        public object GetHistoryValue()
        {
            return (_resultHistory != null ? _resultHistory.GetResponseValue() : null);
        }
    }
}
