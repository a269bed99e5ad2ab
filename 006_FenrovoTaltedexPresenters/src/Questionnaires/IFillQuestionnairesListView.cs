/*
 * List and tab view contract for questionnaires to fill. It exposes the selected customer, the
 * current employee ID and a list refresh. Two asynchronous picture-taking calls take the same
 * IRPictureContextInfo but return different IR session result types. Two delete masks follow.
 */
using System;
using Fenrovo.CompactFramework.ComponentModel.Commands;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.Taltedex.Presenters.Questionnaires;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Presenters.Customers;
using Fenrovo.Taltedex.Business.Model.Questionnaires.IR.SyraRix;
using System.Threading.Tasks;
using Fenrovo.Taltedex.Business.Model.Pictures;
using Fenrovo.Taltedex.Business.Model.Questionnaires.IR;

namespace Fenrovo.Taltedex.Presenters.Questionnaires
{
    public interface IFillQuestionnairesListView : IListView, ITabView
    {
        CustomerRowItem SelectedCustomer { get; set; }
        int CurrentEmployeeID { get; set; }
        void RefreshList();

        Task<IRSessionResult> TakeSyraRixIRPictures(IRPictureContextInfo contextInfo);

        Task<IRTaltedexSessionResult> TakeTaltedexIRPictures(IRPictureContextInfo contextInfo);
    }

    /// <summary>
    /// Flags enum, so values combine with bitwise OR: IsLastSyncronized | HasTakenPhotos gives
    /// 0x05.
    /// </summary>
    [Flags]
    public enum GroupDeleteMask
    {
        None = 0,
        IsLastSyncronized = 0x01,
        IsLastMandatory = 0x02,
        HasTakenPhotos = 0x04,
        HasResponsesFromIR = 0x08,
    }

    /// <summary>
    /// Same bit values as GroupDeleteMask but without [Flags], so a combined value such as 0x03
    /// prints as the number 3 rather than as member names.
    /// </summary>
    public enum QuestionDeleteMask
    {
        None = 0,
        IsLastSyncronized = 0x01,
        IsLastMandatory = 0x02,
        HasGroupTakenPhotos = 0x04,
        HasResponsesFromIR = 0x08,
    }
}
