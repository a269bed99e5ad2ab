/*
 * View proxy that carries the Derogation to be edited into EditDerogationActivity, which
 * serializes it into fragment arguments.
 */
using Fenrovo.CompactFramework.UI;
using Fenrovo.Taltedex.Presenters.Orders;
using Fenrovo.Taltedex.Business.Model.Orders;

namespace Fenrovo.Taltedex.Orders
{
	public class EditDerogationViewProxy : DetailViewProxy, IEditDerogationView
	{
		/// <summary>
		/// Evaluates to "Derogation", the same string the activity uses as the Bundle key through
		/// nameof.
		/// </summary>
		public const string DerogationKey = nameof(Derogation);

		#region Constructors

		public EditDerogationViewProxy() : base(typeof(EditDerogationActivity))
		{
		}

		#endregion

		#region IEditDerogationView Members

		public Derogation Derogation { get; set; }


		#endregion
	}
}
