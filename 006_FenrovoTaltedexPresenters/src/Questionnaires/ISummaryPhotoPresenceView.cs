/*
 * List and tab view contract showing photo presence across a list of questionnaire results for the
 * selected customer.
 */
using System.Collections.Generic;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Business.Model.Questionnaires;
using Fenrovo.Taltedex.Presenters.Customers;

namespace Fenrovo.Taltedex.Presenters.Questionnaires
{
    public interface ISummaryPhotoPresenceView : IListView, ITabView
    {
        IList<QuestionnaireResult> QuestionnaireResultList { get; set; }

        CustomerRowItem SelectedCustomer { get; set; }
    }

    /// <summary>
    /// Not flags: members after None count up from 1 to 7, so a value names exactly one state.
    /// </summary>
    public enum QuestionnaireActionTakePhoto
    {
        None = 0x00,
        ShowTakenPhotos,
        TakePhotoMandatoryCompleted,
        TakePhotoMandatory,
        TakePhotoMandatoryDisabled,
        TakePhotoCompleted,
        TakePhoto,
        TakePhotoDisabled
    }
}
