/*
 * Detail screen for editing an activity. It rebuilds the activity info and the maximum timeline
 * period from the strings EditOtherActivityActivity put into its arguments, then turns on the
 * detail view's icons, default icons included.
 */
using Android.OS;
using Android.Views;
using Fenrovo.CompactFramework.Serialization;
using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.Taltedex.Business.Model.Activities;
using Fenrovo.Taltedex.Presenters.Activities;

namespace Fenrovo.Taltedex.Activities
{
    public class EditOtherActivityFragment : DetailFragment<EditOtherActivityPresenter>, IEditOtherActivityView
    {
        public const string ActivityInfoKey = "ActivityInfo";
        public const string MaxAllowedTimelinePeriodKey = "MaxAllowedTimelinePeriod";


        #region Overriden Methods

        protected override void InitializeFromArguments(Bundle args)
        {
            // A missing key reads as null, and that null is what reaches the deserialisers; the
            // key names are shared with the activity through the constants above.
            ActivityInfo = JsonHelper.DeserializeObject<ActivityInfo>(args.GetString(ActivityInfoKey, null));
            MaxAllowedTimelinePeriod = TimePeriod.FromXml(args.GetString(MaxAllowedTimelinePeriodKey, null));
        }

        protected override void InitializeWidgets(View view)
        {
            base.InitializeWidgets(view);

            DetailView.VisibleIcons = true;
            DetailView.ShowDefaultIcons = true;
        }
        
        #endregion


        #region IEditOtherActivityView Members

        public ActivityInfo ActivityInfo { get; set; }
        public TimePeriod MaxAllowedTimelinePeriod { get; set; }


        #endregion
    }
}
