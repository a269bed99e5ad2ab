/*
 * Row items that expose pictures and picture sets to lists, plus a filter on questionnaire IDs.
 * Each row item computes its display text from the wrapped business object on every read. The only
 * state kept in the row itself is the InPending flag, which raises a change notification when it
 * flips. IsUnavailable depends on InPending, and Info checks IsUnavailable before InPending, so
 * marking a row pending changes both its status text and its availability. FilterAnyQuestionnaire
 * selects set rows by overlap between questionnaire ID lists.
 */
using System.Collections.Generic;
using System.Linq;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Pictures;
using Resources = Fenrovo.Taltedex.Presenters.Properties.Resources;
using Utilities = Fenrovo.Taltedex.Business.Common.Utilities;

namespace Fenrovo.Taltedex.Presenters.Pictures
{
  /// <summary>
  /// Row for a picture set; UpdatePictureSet lets the same row instance take new set data.
  /// </summary>
  public class IRPictureInfoRowItem : RowItem<IRPictureInfoRowItem, IRPictureSetInfo>
  {
    public IRPictureInfoRowItem() { }

    public IRPictureInfoRowItem(IRPictureSetInfo pictureSetInfo) : base(pictureSetInfo) { }

    public string Name => BusinessObject.Name;

    public string Questionnaires => BusinessObject.Questionnaires;

    /// <summary>
    /// IDs 3 and 7 give "[3], [7]"; a null ID list gives an empty string.
    /// </summary>
    public string QuestionnaireIDsFormatted
    {
      get
      {
        if (BusinessObject.QuestionnaireIDs == null)
        {
          return string.Empty;
        }
        return string.Join(", ", BusinessObject.QuestionnaireIDs.Select(id => $"[{id}]"));
      }
    }

    public byte Number => BusinessObject.Number;

    /// <summary>
    /// Status is chosen in fixed priority: synchronized, then unavailable, then pending, else the
    /// take time and file size. A missing file that is pending is not unavailable, so it shows the
    /// pending text.
    /// </summary>
    public string Info
    {
      get
      {
        if (BusinessObject.IsSynchronized)
        {
          return Resources.Pictures_PictureSynchronized;
        }
        if (IsUnavailable)
        {
          return Resources.Pictures_PictureUnavailable;
        }
        if (InPending)
        {
          return Resources.Pictures_PictureInPending;
        }
        return string.Format(Resources.Pictures_PictureInfo, Utilities.FormatShortTime(BusinessObject.TakeDate), Utilities.FormatFileSize(BusinessObject.Size));
      }
    }

    /// <summary>
    /// Only three results have a label; every other result shows nothing.
    /// </summary>
    public string ResultInfo
    {
      get
      {
        switch (BusinessObject.Result)
        {
          case PictureResult.AckSent:
            return Resources.IRPictures_ImageSent;
          case PictureResult.ResponseReceived:
            return Resources.IRPictures_ResponseReceived;
          case PictureResult.ResponseProcessed:
            return Resources.IRPictures_ResponseProcessed;
          default:
            return string.Empty;
        }
      }
    }

    /// <summary>
    /// A set without Data shows no tags rather than failing.
    /// </summary>
    public string Tags => BusinessObject.Data == null ? string.Empty : string.Join(", ", BusinessObject.Data.Tags);

    public string Comment => BusinessObject.Data?.Comment ?? string.Empty;

    public bool InPending
    {
      get => _inPending;
      // Notifies only on an actual change, so setting the same value twice raises nothing.
      set
      {
        if (_inPending != value)
        {
          _inPending = value;
          OnPropertyChanged(InPendingProperty);
        }
      }
    }
    /// <summary>
    /// Passed to OnPropertyChanged, so it must match the property's name.
    /// </summary>
    public const string InPendingProperty = "InPending";

    private bool _inPending;

    /// <summary>
    /// True only when the file is missing and the row is not pending; a pending row is never
    /// unavailable.
    /// </summary>
    public bool IsUnavailable => !BusinessObject.IsFileAvailable && !InPending;

    /// <summary>
    /// First picture of the set, or null when the set list is null.
    /// </summary>
    public PictureInfo SinglePictureInfo => BusinessObject.PictureSet?[0];
    /// <summary>
    /// Uses the count reported by the business object, not the PictureSet list size.
    /// </summary>
    public bool IsSinglePicture => BusinessObject.PictureSetCount == 1;

    /// <summary>
    /// True when the set list exists and holds at least one picture.
    /// </summary>
    public bool PhotoIsTaken => BusinessObject.PictureSet != null && BusinessObject.PictureSet.Count > 0;

    public const string QuestionnaireIDsFormattedProperty = "QuestionnaireIDsFormatted";

    /// <summary>
    /// Swaps the wrapped set while keeping this row object, and with it its InPending flag.
    /// </summary>
    internal void UpdatePictureSet(IRPictureSetInfo irPictureSetInfo)
    {
      BusinessObject = irPictureSetInfo;
    }
  }

  /// <summary>
  /// A set row passes when it shares at least one questionnaire ID with the given list; for
  /// example, a row with {2,5} passes for the list {5,9}, while a row with {1} fails. Rows with a
  /// null ID list always pass, but rows with an empty list never do.
  /// </summary>
  public class FilterAnyQuestionnaire : FilterSpecification<IRPictureInfoRowItem>
  {
    private readonly IList<int> _questionnaireIDs;
    public FilterAnyQuestionnaire(IList<int> questionnaireIDs) => _questionnaireIDs = questionnaireIDs;
    public override bool IsSatisfiedBy(IRPictureInfoRowItem item)
    {
      if (item.BusinessObject.QuestionnaireIDs == null)
      {
        return true;
      }
      return item.BusinessObject.QuestionnaireIDs.Any(id1 => _questionnaireIDs.Any(id2 => id1 == id2));
    }
  }

  /// <summary>
  /// Row for a single picture; unlike the set row, Tags and Comment read Data without a null check,
  /// so Data must be set.
  /// </summary>
  public class PictureInfoRowItem : RowItem<PictureInfoRowItem, PictureInfo>
  {
    public PictureInfoRowItem() { }

    public PictureInfoRowItem(PictureInfo pictureInfo) : base(pictureInfo) { }

    public string Name => BusinessObject.Name;

    public string Info
    {
      get
      {
        if (BusinessObject.IsSynchronized)
        {
          return Resources.Pictures_PictureSynchronized;
        }
        if (IsUnavailable)
        {
          return Resources.Pictures_PictureUnavailable;
        }
        if (InPending)
        {
          return Resources.Pictures_PictureInPending;
        }
        return string.Format(Resources.Pictures_PictureInfo, Utilities.FormatShortTime(BusinessObject.TakeDate), Utilities.FormatFileSize(BusinessObject.Size));
      }
    }

    public string Tags => string.Join(", ", BusinessObject.Data.Tags);

    public string Comment => BusinessObject.Data.Comment;

    public bool InPending
    {
      get => _inPending;
      set
      {
        if (_inPending != value)
        {
          _inPending = value;
          OnPropertyChanged(InPendingProperty);
        }
      }
    }

    public bool IsUnavailable => !BusinessObject.IsFileAvailable && !InPending;

    private bool _inPending;
    /// <summary>
    /// Private here, whereas the set row exposes its matching constant publicly.
    /// </summary>
    private const string InPendingProperty = "InPending";
  }
}
