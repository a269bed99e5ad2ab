#pragma warning disable 1591

namespace Fenrovo.Taltedex
{
	/// <summary>
	///  AUTO-GENERATED: Do not edit
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "1.0.0.0")]
	public partial class Resource
	{
		public partial class Style
		{
			static Style()
			{
				Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			private Style()
			{
			}
		}

		public partial class Xml
		{
			public const int edit_sync_profile_items = 2131165184;
			
			public const int filepaths = 2131165185;
			
			public const int Settings = 2131165186;
			
			public const int syncprofileitems = 2131165187;
			static Xml()
			{
				Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			private Xml()
			{
			}
		}
	}
}
#pragma warning restore 1591
