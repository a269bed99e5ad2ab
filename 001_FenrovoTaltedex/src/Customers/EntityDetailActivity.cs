/*
 * A base activity for entity detail screens. It uses the EntityDetail layout, enables rotation,
 * turns off resurrection and turns an EntityDetailViewProxy into fragment arguments.
 * CreateFragmentArguments is sealed, so subclasses extend only CreateEntityFragmentArguments,
 * which always gets a non-null proxy. Any other proxy type gives null arguments.
 */
using System;

using Android.App;
using Android.OS;

using Fenrovo.CompactFramework;
using Fenrovo.CompactFramework.UI;
using Fenrovo.Taltedex.Presenters.Customers;

namespace Fenrovo.Taltedex.Customers
{
	public abstract class EntityDetailActivity<TFragment> : FragmentActivity<TFragment>
		where TFragment : Android.Support.V4.App.Fragment, IEntityDetailView, new()
	{
		#region Constructors

		protected EntityDetailActivity()
		{
			// Marks detail screens as not needing resurrection.
			this.NeedsResurrection = false;
		}

		#endregion

		#region Overrides 

		protected override int ActivityLayoutId
		{
			get
			{
				return Resource.Layout.EntityDetail;
			}
		}

		protected sealed override Bundle CreateFragmentArguments(IPresentationViewProxy viewProxy)
		{
			var proxy = viewProxy as EntityDetailViewProxy;
			if (proxy == null) return null;

			return CreateEntityFragmentArguments(proxy);
		}

		protected virtual Bundle CreateEntityFragmentArguments(EntityDetailViewProxy entityDetailView)
		{
			var args = new Bundle();

			// Title and AllowUpdate use literal keys that EntityDetailFragment reads with the same
			// literals, so a change to either side must match the other.
			args.PutString("Title", entityDetailView.Title);
			args.PutBoolean("AllowUpdate", entityDetailView.AllowUpdate);
			args.PutInt(EntityDetailViewProxy.EntityIDKey, entityDetailView.EntityID);
			args.PutBoolean(EntityDetailViewProxy.AllowAddNewKey, entityDetailView.AllowAddNew);
			// Stored as an int. The fragment falls back to Customer when this key is absent.
			args.PutInt(EntityDetailViewProxy.MetadataTypeKey, Convert.ToInt32(entityDetailView.MetadataType));

			return args;
		}

		protected override void ConfigureActivity(Bundle savedInstanceState)
		{
			// Rotation is enabled before the base configuration runs.
			this.EnableRotation();

			base.ConfigureActivity(savedInstanceState);
		}

		#endregion
	}
}
