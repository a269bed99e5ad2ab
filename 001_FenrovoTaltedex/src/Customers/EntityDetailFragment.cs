/*
 * A base fragment for entity detail screens. It reads the title, update flag, entity ID, add-new
 * flag and metadata type that EntityDetailActivity writes, and shows the detail view's default
 * icons.
 */
using Android.OS;
using Android.Views;

using Fenrovo.CompactFramework;
using Fenrovo.CompactFramework.UI;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Presenters.Customers;

namespace Fenrovo.Taltedex.Customers
{
	public abstract class EntityDetailFragment<P> : DetailFragment<P>, IEntityDetailView
		where P : class, IEntityDetailPresenter
	{
		#region Overrides

		protected override void InitializeFromArguments(Bundle args)
		{
			// The title falls back to an empty string and the metadata type to Customer. Other
			// missing values read as 0 or false.
			this.Title = args.GetString("Title", string.Empty);
			this.AllowUpdate = args.GetBoolean("AllowUpdate");
			this.EntityID = args.GetInt(EntityDetailViewProxy.EntityIDKey);
			this.AllowAddNew = args.GetBoolean(EntityDetailViewProxy.AllowAddNewKey);
			this.MetadataType = (EntityMetadataType)args.GetInt(EntityDetailViewProxy.MetadataTypeKey, (int)EntityMetadataType.Customer);
		}

		protected override void InitializeWidgets(View view)
		{
			base.InitializeWidgets(view);

			// Icons are turned on and the default set is shown after the base widgets exist.
			this.DetailView.VisibleIcons = true;
			this.DetailView.ShowDefaultIcons = true;
		}

		#endregion

		#region Properties

		public int EntityID { get; set; }

		public bool AllowAddNew { get; set; }

		public EntityMetadataType MetadataType { get; set; }

		#endregion
	}
}
