namespace Fenrovo.Taltedex.Presenters.Targets
{
	/// <summary>
	/// Values start at 1, so a default zero matches no tab. The Target* names are the same values
	/// under the names 001 reads; tab names are written with nameof(Details/Chart/Top).
	/// </summary>
	public enum TabTargets { Details = 1, Chart = 2, Top = 3, TargetDetails = Details, TargetChart = Chart, TargetTop = Top }
}
