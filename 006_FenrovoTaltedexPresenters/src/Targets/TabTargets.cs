namespace Fenrovo.Taltedex.Presenters.Targets
{
	/// <summary>
	/// Values start at 1, so a default zero matches no tab.
	/// </summary>
	public enum TabTargets { Details = 1, Chart = 2, Top = 3 }
}
