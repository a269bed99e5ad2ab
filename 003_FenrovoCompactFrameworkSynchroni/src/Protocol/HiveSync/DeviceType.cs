/*
 * Names device classes as lowercase strings in static fields, read as DeviceType.PDA and so on,
 * with no instance needed.
 */
namespace Fenrovo.CompactFramework.Synchronization.Protocol.HiveSync
{
	/// <summary>This class holds constant with class of devices</summary>
	public class DeviceType
	{
		public static string PAGER = "pager";
		public static string HANDHELD = "handheld";
		public static string PDA = "pda";
		public static string PHONE = "phone";
		public static string SMARTPHONE = "smartphone";
		public static string SERVER = "server";
		public static string WORKSTATION = "workstation";
	}
}
