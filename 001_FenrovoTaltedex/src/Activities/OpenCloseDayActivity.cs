/*
 * Hosts the open/close-day fragment with a Back navigation button. It packs an open/close-day
 * proxy's settings into the fragment's arguments: the action as an integer, two flags, the period
 * as XML and, when present, the employee day as JSON. Other proxy types give a null bundle.
 */
using System;
using Android.App;
using Android.OS;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.Serialization;
using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.Utils;

namespace Fenrovo.Taltedex.Activities
{
    [Activity(Theme = "@style/Theme.Taltedex.Dialog")]
    public class OpenCloseDayActivity : FragmentActivity<OpenCloseDayFragment>
    {
        #region Overriden fields

        protected override void ConfigureActivity(Bundle savedInstanceState)
        {
            base.ConfigureActivity(savedInstanceState);
            SetBackNavigationButton(PredefinedButtons.Back);
        }

        protected override Bundle CreateFragmentArguments(IPresentationViewProxy viewProxy)
        {
            Bundle args = null;

            OpenCloseDayViewProxy openCloseDayViewProxy = viewProxy as OpenCloseDayViewProxy;
            if (openCloseDayViewProxy != null)
            {
                args = new Bundle();

                // The enum goes in as its integer value; the fragment casts it back and falls back
                // to Open when the key is absent.
                args.PutInt(OpenCloseDayFragment.ActionKey, Convert.ToInt32(openCloseDayViewProxy.Action));
                args.PutBoolean(OpenCloseDayFragment.ShouldSaveDayKey, openCloseDayViewProxy.ShouldSaveDay);
                args.PutBoolean(OpenCloseDayFragment.CanChangeDayTypeKey, openCloseDayViewProxy.CanChangeDayType);
                args.PutString(OpenCloseDayFragment.PeriodKey, TimePeriod.ToXml(openCloseDayViewProxy.Period));

                // Left out when null, so the fragment's read with a null default gets no
                // employee-day string.
                if (openCloseDayViewProxy.EmployeeDay != null)
                {
                    args.PutString(OpenCloseDayFragment.EmployeeDayKey,
                        JsonHelper.SerializeObject(openCloseDayViewProxy.EmployeeDay));
                }
            }

            return args;
        }
        #endregion
    }
}
