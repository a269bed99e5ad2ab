/*
 * Checks the "Customer" setting against fixed client names, reading it again on every property
 * access.
 */
namespace Fenrovo.Taltedex.Business.Common {

	public static class TaltedexClients {

		public const string Telvovik = @"Telvovik";
		public const string Lorlebex = @"Lorlebex";
		public const string Beltazo = @"Beltazo";
		public const string Fenrevan = @"Fenrevan";
		public const string Ixlenix = @"Ixlenix";

		/// <summary>
		/// The comparison is ordinal, so a value with different letter case gives false. Telvovik
		/// has a name constant but no matching property.
		/// </summary>
		public static bool IsLorlebex {
			get {
				return ApplicationContext.Current.GetSetting<string>(@"Customer", true) == Lorlebex;
			}
		}
		public static bool IsFenrevan {
			get {
				return ApplicationContext.Current.GetSetting<string>(@"Customer", true) == Fenrevan;
			}
		}
		public static bool IsBeltazo {
			get {
				return ApplicationContext.Current.GetSetting<string>(@"Customer", true) == Beltazo;
			}
		}
		public static bool IsIxlenix {
			get {
				return ApplicationContext.Current.GetSetting<string>(@"Customer", true) == Ixlenix;
			}
		}
	}
}
