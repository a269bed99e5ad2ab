/*
 * Wraps a multimedia document as a list row, exposing display text, an image key and status flags
 * that are read from the wrapped business object. The row's only state of its own is the
 * download-in-progress flag, which raises a change notification through the base class when its
 * value changes. The presented link is set from outside and drives the presentation text. The
 * mandatory and countable flags also depend on whether the application context currently holds a
 * visit.
 */
using System;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Interfaces;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Documents;
using Fenrovo.Taltedex.Presenters.Properties;

namespace Fenrovo.Taltedex.Presenters.Documents
{
    public class MultimediaDocumentRowItem : RowItem<MultimediaDocumentRowItem, MultimediaDocument>
    {
        /// <summary>
        /// Callers set this while a download runs, and Description checks it before the downloaded
        /// state.
        /// </summary>
        private bool _isDownloadingInProgress;
        private const string IsDownloadInProgressProperty = "IsDownloadInProgress";

        public MultimediaDocumentRowItem() : base()
        {
        }

        public MultimediaDocumentRowItem(MultimediaDocument document) : base(document)
        {
        }

        public string Name
        {
            get { return BusinessObject.Name; }
        }

        public string Description
        {
            get
            {
                // The checks run in order, so an unknown type takes precedence over a running
                // download, and a running download takes precedence over the not-downloaded text;
                // only a downloaded document of known type shows its formatted size.
                if (BusinessObject.DocumentType == MultimediaDocumentType.Unknown)
                {
                    return Resources.MultimediaDocuments_UnknownType;
                }
                if (IsDownloadInProgress)
                {
                    return Resources.MultimediaDocuments_Downloading;
                }
                if (!BusinessObject.IsDownloaded)
                {
                    return Resources.MultimediaDocuments_NotDownloaded;
                }
                return Utilities.FormatFileSize(BusinessObject.Size);
            }
        }

        public string ImageName
        {
            get
            {
                // Appends the enum value's name, so an Unknown type yields the key
                // DocumentTypeUnknown.
                return "DocumentType" + BusinessObject.DocumentType;
            }
        }

        public bool IsDownloadInProgress
        {
            get { return _isDownloadingInProgress; }
            set
            {
                // Notifies only on an actual change, so setting the same value twice in a row
                // raises at most one event.
                if (_isDownloadingInProgress != value)
                {
                    _isDownloadingInProgress = value;
                    OnPropertyChanged(IsDownloadInProgressProperty);
                }
            }
        }

        public bool IsDownloaded
        {
            get
            {
                return BusinessObject.IsDownloaded;
            }
        }

        public bool IsUnknown
        {
            get
            {
                return BusinessObject.DocumentType == MultimediaDocumentType.Unknown;
            }
        }

        public bool IsPresented
        {
            get
            {
                // A link that is marked for deletion counts as not presented.
                return PresentedInfo != null && PresentedInfo.Delete == false;
            }
        }

        public VisitDocumentLink PresentedInfo { get; set; }

        public string PresentedInfoFormatted
        {
            get
            {
                // Empty when not presented; otherwise the start time, followed by three spaces and
                // the elapsed span when an end time exists, so a start of 10:00 and an end of
                // 10:25 pass a 25-minute span to FormatTimelapse.
                string info = string.Empty; 
                if (IsPresented)
                {
                    info = Utilities.FormatShortDateAndTime(PresentedInfo.StartTime, true);
                    if (PresentedInfo.EndTime.HasValue)
                    {
                        TimeSpan time = PresentedInfo.EndTime.Value - PresentedInfo.StartTime;
                        info = info + "   " + Utilities.FormatTimelapse(time);
                    }
                }

                return info;
            }
        }

        public bool IsMandatory
        {
            get
            {
                // Without a current visit this is false whatever the mask holds; IsCountable
                // follows the same rule.
                return ApplicationContext.Current.CurrentVisit != null && BusinessObject.PropertiesMask.HasFlag(MultimediaPropertiesMask.Mandatory);
            }
        }

        public bool IsCountable
        {
            get
            {
                return ApplicationContext.Current.CurrentVisit != null && BusinessObject.PropertiesMask.HasFlag(MultimediaPropertiesMask.Countable);
            }
        }
    }
}
