/*
 * Holds the selected survey and up to three product filter IDs for the surveys screen, and
 * describes the combo boxes a filters view shows for them. Zero means no selection in each field.
 * Setters raise change notifications only on real changes, and GetFilterKey folds the non-zero IDs
 * into a single key.
 */
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.CompactFramework.Collections;
using Fenrovo.Taltedex.Business.Common;

namespace Fenrovo.Taltedex.Presenters.Surveys
{
  internal class SurveysFilterData : FilterDataObject<SurveysFilterData>
  {
    private int _surveyID;
    private int _filter1ID;
    private int _filter2ID;
    private int _filter3ID;

    // Properties
    public const string SurveyIDProperty = "SurveyID";
    public const string Filter1IDProperty = "Filter1ID";
    public const string Filter2IDProperty = "Filter2ID";
    public const string Filter3IDProperty = "Filter3ID";



    #region Public Properties

    public override int GetFilterKey()
    {
      // Each non-zero ID is combined into the running key in the fixed order survey, filter 1,
      // filter 2, filter 3. When SurveyID is zero, the first combination starts from 0, and
      // all-zero filters give the key 0.
      int key = 0;
      if (SurveyID != 0)
      {
        key = HashHelper.GetHashCode(SurveyID);
      }
      if (Filter1ID != 0)
      {
        key = HashHelper.GetHashCode(key, Filter1ID);
      }
      if (Filter2ID != 0)
      {
        key = HashHelper.GetHashCode(key, Filter2ID);
      }
      if (Filter3ID != 0)
      {
        key = HashHelper.GetHashCode(key, Filter3ID);
      }
      return key;
    }
    protected override void OnResetFilters()
    {
      // A reset is ignored while filters are being loaded, so the values being loaded are not
      // wiped.
      if (InLoadFilters)
      {
        return;
      }

      _surveyID = 0;
      _filter1ID = 0;
      _filter2ID = 0;
      _filter3ID = 0;
    }

    public int SurveyID
    {
      get { return _surveyID; }
      set
      {
        if (_surveyID != value)
        {
          _surveyID = value;
          OnPropertyChanged(SurveyIDProperty);
        }
      }
    }

    public int Filter1ID
    {
      get { return _filter1ID; }
      set
      {
        if (_filter1ID != value)
        {
          _filter1ID = value;
          OnPropertyChanged(Filter1IDProperty);
        }
      }
    }

    public int Filter2ID
    {
      get { return _filter2ID; }
      set
      {
        if (_filter2ID != value)
        {
          _filter2ID = value;
          OnPropertyChanged(Filter2IDProperty);
        }
      }
    }

    public int Filter3ID
    {
      get { return _filter3ID; }
      set
      {
        if (_filter3ID != value)
        {
          _filter3ID = value;
          OnPropertyChanged(Filter3IDProperty);
        }
      }
    }

    /// <summary>
    /// Set by callers around loading, so that OnResetFilters leaves the fields alone in that time.
    /// </summary>
    public bool InLoadFilters { get; set; }

    #endregion

    public void ConfigureTargetView(IFiltersView filtersView, bool surveyFilter)
    {
      // The survey combo is added only when the caller asks for it; the three product filter
      // combos are always added.
      if (surveyFilter)
      {
        // Surveys
        var surveyDescriptor = new DetailComboBoxItemDescriptor("Survey",
          SurveyIDProperty, "ID", "Caption", null)
        {
          ImageMember = "ImageName",
          DescriptionMember = "Description",
        };
        filtersView.AddFilter(surveyDescriptor);
      }

      // Product Filters
      var productFilters = ApplicationContext.Current.GetSetting<int>("ProductFilters", false);

      // The caption comes from the "ProductFilter1" setting, and the combo binds to Filter1ID with
      // ID as the value member and Name as the display member.
      var productFilter1Descriptor = new DetailComboBoxItemDescriptor(ApplicationContext.Current.GetSetting<string>("ProductFilter1", false),
        Filter1IDProperty, "ID", "Name", null);
      filtersView.AddFilter(productFilter1Descriptor);

      var productFilter2Descriptor = new DetailComboBoxItemDescriptor(ApplicationContext.Current.GetSetting<string>("ProductFilter2", false),
        Filter2IDProperty, "ID", "Name", null)
      {
        Visible = productFilters >= 2,
      };
      filtersView.AddFilter(productFilter2Descriptor);

      var productFilter3Descriptor = new DetailComboBoxItemDescriptor(ApplicationContext.Current.GetSetting<string>("ProductFilter3", false),
        Filter3IDProperty, "ID", "Name", null)
      {
        Visible = productFilters >= 3,
      };
      filtersView.AddFilter(productFilter3Descriptor);
    }
  }
}
