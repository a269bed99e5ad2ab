/*
 * Defines custom SQLite functions for Mono.Data.Sqlite, each bound to a SQL name by its attribute.
 * SQLiteProviderFactory registers all four, so generated SQL can call them by name, as
 * PrepareComparison does.
 */
using System;
using System.Globalization;
using Mono.Data.Sqlite;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.CompactFramework.Utils.Extensions;

namespace Fenrovo.CompactFramework.DataAccess.SQLite
{
	#region SQLite function wrappers

	[SqliteFunction(Name = "LocalizationCollation", FuncType = FunctionType.Collation)]
	public class LocalizationCollation : SqliteFunction
	{
		public override int Compare(string param1, string param2)
		{
			// Current-culture, case-insensitive ordering, so sort order follows the user's
			// language.
			return String.Compare(param1, param2, StringComparison.CurrentCultureIgnoreCase);
		}
	}

	[SqliteFunction(Name = "ToLowerIgnoreDiacritics", Arguments = 1, FuncType = FunctionType.Scalar)]
	public class ToLowerIgnoreDiacritics : SqliteFunction
	{
		public override object Invoke(object[] args)
		{
			// With any other argument count, the call falls through to the base implementation.
			if (null != args && args.Length == 1)
			{
				return Convert.ToString(args[0]).ToLower().RemoveDiacritics();
			}
			return base.Invoke(args);
		}
	}

	[SqliteFunction(Name = "ToLower", Arguments = 1, FuncType = FunctionType.Scalar)]
	public class ToLower : SqliteFunction
	{
		public override object Invoke(object[] args)
		{
			if (null != args && args.Length == 1)
			{
				return Convert.ToString(args[0]).ToLower();
			}
			return base.Invoke(args);
		}
	}

	[SqliteFunction(Name = "SearchIgnoreCaseDiacritics", Arguments = 2, FuncType = FunctionType.Scalar)]
	public class SearchIgnoreCaseDiacritics : SqliteFunction
	{
		public override object Invoke(object[] args)
		{
			if (null != args && 2 == args.Length)
			{
				string source = Convert.ToString(args[0]);
				// The pattern is split on single spaces, and every word must occur in source, in
				// any order, ignoring case and diacritics. For example, "cafe rouge" matches "Café
				// Rouge" and yields 1. The loop stops at the first missing word and returns 0.
				string[] pattern = Convert.ToString(args[1]).Split(' ');

				if (null != pattern && 0 < pattern.Length)
				{
					CompareInfo invariantComparer = CultureInfo.InvariantCulture.CompareInfo;

					int index = 0;
					for (int i = 0; i < pattern.Length && index != -1; i++)
						index = invariantComparer.IndexOf(source, pattern[i], CompareOptions.IgnoreNonSpace | CompareOptions.IgnoreCase);

					return (index == -1) ? 0 : 1;
				}
			}

			return base.Invoke(args);
		}
	}

	#endregion SQLite function wrappers

}
