/*
 * Implements IReasonsView with plain properties for the reason types, the optional selected reason
 * and the packaging flag. ReasonsActivity reads these properties when it builds the fragment's
 * arguments.
 */
using Android.Graphics;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.UI;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Presenters.Activities;

namespace Fenrovo.Taltedex.Activities
{
	public class ReasonsViewProxy : ListViewProxy, IReasonsView
	{
		#region Constructors

		public ReasonsViewProxy()
			: base(typeof(ReasonsActivity))
		{ 
		}

		#endregion

		#region Public Properties

		public bool UsePackagingReasons { get; set; }

		public ReasonTypes ReasonTypes { get; set; }

		public int? SelectedReasonID { get; set; }

		#endregion

		#region public Methods

		public void SetHeaderText(string headerText)
		{
		}

		#endregion

		#region Constants

		/// <summary>
		/// These constants hold the same strings as the bundle keys written by ReasonsActivity and
		/// read by ReasonsFragment.
		/// </summary>
		public const string UsePackagingReasonsKey = "UsePackagingReasons";
		public const string ReasonTypesKey = "ReasonTypes";
		public const string SelectedReasonIDKey = "SelectedReasonID";

		#endregion

	}
}
