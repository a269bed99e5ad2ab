/*
 * Holds the Operation and Permissions values for a view of the given type. Its key constants name
 * the bundle entries that the preview fragment reads back.
 */
using System;
using Fenrovo.Taltedex.Presenters.Operations;

namespace Fenrovo.Taltedex.Operations
{
	internal class PreviewOperationViewProxy : BaseOperationViewProxy, IPreviewOperationView
	{
		internal const string OperationKey = "Operation";
		internal const string PermissionsKey = "Permissions";

		public PreviewOperationViewProxy(Type viewType) 
			: base(viewType)
		{
		}

		public Business.Model.Operation Operation { get; set; }
		public OperationPermissions Permissions { get; set; }
	}
}
