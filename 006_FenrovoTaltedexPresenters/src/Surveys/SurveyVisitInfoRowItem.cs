/*
 * Wraps a SurveyVisitInfo as a row for the surveys list. It turns the visit date, the survey kind,
 * the operation type and the answer count into display text and an icon name. Sorting on the
 * formatted date uses the raw visit date instead.
 */
using System;
using System.ComponentModel;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Surveys;
using Fenrovo.Taltedex.Presenters.Properties;

namespace Fenrovo.Taltedex.Presenters.Surveys
{
  public class SurveyVisitInfoRowItem : RowItem<SurveyVisitInfoRowItem, SurveyVisitInfo>
  {
    // Properties
    public const string DateWithoutTimeProperty = "DateWithoutTime";
    public const string CustomerNameProperty = "CustomerName";
    public const string FormattedDateProperty = "FormattedDate";
    public const string SurveyTypeProperty = "SurveyType";
    public const string IsSynchronizedProperty = "IsSynchronized";



    #region Constructors

    public SurveyVisitInfoRowItem() { }

    public SurveyVisitInfoRowItem(SurveyVisitInfo surveyVisitInfo) : base(surveyVisitInfo) { }

    #endregion

    #region Public Properties

    public string CustomerName
    {
      // Null when the visit has no customer info.
      get { return BusinessObject.CustomerInfo?.Name; }
    }

    public DateTime Date
    {
      get { return BusinessObject.VisitDate; }
    }

    public string SurveyType
    {
      get { return BusinessObject.GetSurveyTypeFriendlyName(); }
    }

    public PackagingSurveyTypes PackagingSurvey
    {
      // Only packaging surveys read the "PackagingSurveys" setting and cast its integer to the
      // enum; every other survey kind reports None.
      get { return BusinessObject.IsPackagingSurvey ? 
          (PackagingSurveyTypes)ApplicationContext.Current.GetSetting<int>("PackagingSurveys", false) 
          : PackagingSurveyTypes.None; }
    }

    public string FormattedDate
    {
      get
      {
        // A visit at exactly midnight has no time part, so only the date is shown; any other time
        // shows both date and time.
        return BusinessObject.VisitDate.Date == BusinessObject.VisitDate
          ? Utilities.FormatShortDate(BusinessObject.VisitDate, true)
          : Utilities.FormatShortDateAndTime(BusinessObject.VisitDate, true);
      }
    }

    public string FormattedCountAnswers
    {
      get
      {
        string formattedValue = string.Empty;
        // Each case passes the answer count with a singular and a plural text to
        // Utilities.FormatCount; General and any unlisted operation type leave the text empty.
        switch (BusinessObject.SurveyOperations)
        {
          case SurveyOperations.Stock:
            formattedValue = Utilities.FormatCount(BusinessObject.CountAnswers, Resources.CommonTexts_Stock, Resources.CommonTexts_StockPlural);
            break;
          case SurveyOperations.Price:
            formattedValue = Utilities.FormatCount(BusinessObject.CountAnswers, Resources.CommonTexts_Price, Resources.CommonTexts_PricePlural);
            break;
          case SurveyOperations.StockAndPrice:
            formattedValue = Utilities.FormatCount(BusinessObject.CountAnswers, Resources.CommonTexts_Answer, Resources.CommonTexts_AnswerPlural);
            break;
          case SurveyOperations.Packaging:
            formattedValue = Utilities.FormatCount(BusinessObject.CountAnswers, Resources.CommonTexts_Packaging, Resources.CommonTexts_PackagingPlural);
            break;
        }
        return formattedValue;
      }
    }

    public string ImageNameOperation
    {
      get
      {
        string imageName = string.Empty;
        // An operation type not listed here gives no image name (the row holder then fails to
        // find its icon); general questions share the generic survey icon.
        switch (BusinessObject.SurveyOperations)
        {
          case SurveyOperations.Stock:
            imageName = "SurveyStockPlaceHolder";
            break;
          case SurveyOperations.Price:
            imageName = "SurveyPricePlaceHolder";
            break;
          case SurveyOperations.StockAndPrice:
          case SurveyOperations.General:
            imageName = "SurveyPlaceHolder";
            break;
          case SurveyOperations.Packaging:
            imageName = "SurveyPackagingPlaceHolder";
            break;
        }
        return imageName;
      }
    }

    /// <summary>
    /// Drops the time part so that the presenter can filter by calendar day, whatever the visit's
    /// time.
    /// </summary>
    public DateTime DateWithoutTime
    {
      get { return BusinessObject.VisitDate.Date; }
    }

    public bool IsSynchronized => BusinessObject.IsSynchronized;

    #endregion

    #region CustomSort Support

    public override object GetCustomSortValue(PropertyDescriptor descriptor)
    {
      // Sorting the formatted text would order by string, so the DateTime is returned to keep the
      // order chronological.
      if (descriptor.Name == FormattedDateProperty)
        return BusinessObject.VisitDate;
      return base.GetCustomSortValue(descriptor);
    }

    #endregion
  }
}
