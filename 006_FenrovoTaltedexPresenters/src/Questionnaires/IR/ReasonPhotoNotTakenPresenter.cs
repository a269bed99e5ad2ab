/*
 * Asks whether photos will be taken during the current visit and, if they will not, requires and
 * stores a reason. The view starts in photo mode when the visit has no stored reason, and saving
 * either writes the reason or clears it.
 */
using System.Threading.Tasks;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.Logging;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Business.Common;

namespace Fenrovo.Taltedex.Presenters.Questionnaires.IR
{
    public class ReasonPhotoNotTakenPresenter : ViewPresenter<IReasonPhotoNotTakenView>
    {
        public ReasonPhotoNotTakenPresenter() : base() { }
        public override void ConfigureView()
        {
            View.NeedsSavingConfirmation = false;
        }

        public override void RebindData()
        {
        }
        protected override Task OnLoadDataAsync()
        {
            // A stored reason means photos were declined earlier, so the view opens with
            // WillTakePhotos off and the reason shown.
            View.Comment = ApplicationContext.Current.CurrentVisit?.IRComment;
            View.WillTakePhotos = string.IsNullOrEmpty(ApplicationContext.Current.CurrentVisit?.IRComment);           
            return Task.CompletedTask;
        }
        public override bool IsDataChanged()
        {
            return true;
        }

        public override Task<ValidationResult> ValidateDataAsync()
        {
            // A reason is required only when photos are declined; in every other case the base
            // validation decides.
            if(!View.WillTakePhotos)
            {
                if (string.IsNullOrEmpty(View.Comment))
                {
                    return Task.FromResult(new ValidationResult(false,"Motiv nepreluare fotografii este obligatoriu"));
                }
            }
               
            return base.ValidateDataAsync();
        }

        public override Task<bool> SaveDataAsync()
        {
            // Photos to be taken or an empty comment store null, clearing an earlier reason.
            if (!View.WillTakePhotos && !string.IsNullOrEmpty(View.Comment))
            {
                ApplicationContext.Current.CurrentVisit.UpdateDbIRComment(View.Comment);
            }
            else
            {
                ApplicationContext.Current.CurrentVisit.UpdateDbIRComment(null);
            }
            return Task.FromResult(true);
        }
    }
}
