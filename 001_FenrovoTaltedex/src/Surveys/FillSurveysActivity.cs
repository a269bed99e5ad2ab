/*
 * Builds the launch arguments for the survey-filling screen. It takes the base bundle and, when
 * the proxy carries survey visit info, adds that info as JSON under "SurveyVisitInfo" for
 * FillSurveysFragment to read back.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Fenrovo.CompactFramework.Serialization;
using Fenrovo.CompactFramework.UI;
using Fenrovo.Taltedex.Operations;
using Fenrovo.Taltedex.Presenters.Surveys;

namespace Fenrovo.Taltedex.Surveys
{
	[Activity]
	public class FillSurveysActivity : BaseOperationActivity<FillSurveysFragment>
	{
		protected override Bundle CreateFragmentArguments(IPresentationViewProxy viewProxy)
		{
			Bundle args = base.CreateFragmentArguments(viewProxy);
			FillSurveysViewProxy surveysViewProxy = viewProxy as FillSurveysViewProxy;
			if(surveysViewProxy!=null && surveysViewProxy.SurveyVisitInfo != null)
			{
				// The base may return no bundle. One is created only when there is visit info to
				// store, so null can still come back.
				if(args==null)
				{
					args = new Bundle();
				}
				args.PutString("SurveyVisitInfo", JsonHelper.SerializeObject(surveysViewProxy.SurveyVisitInfo));
			}
			return args;
		}
		
	}
}
