/*
 * Describes a named hierarchy of levels and its entries, as business objects and as selectable
 * grid rows. The row item gets its read-only fields from the wrapped HierarchyEntry, and the
 * nested comparer sorts rows for display.
 */
using System;
using System.Collections.Generic;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.ComponentModel.Commands;
using Fenrovo.CompactFramework.Localization;


namespace Fenrovo.CompactFramework.Presentation
{
	public class HierarchyInfo
	{
		public HierarchyInfo(string name,IList<HierarchyLevel> levels)
		{
			Name=name;
			// ReadOnlyCollection wraps the given list without copying it, so later changes to that
			// list show through Levels. A null list throws ArgumentNullException.
			Levels=new System.Collections.ObjectModel.ReadOnlyCollection<HierarchyLevel>(levels);
		}

		public string Name { get; }
		public IReadOnlyList<HierarchyLevel> Levels { get; }
	}

	public class HierarchyLevel
	{
		public HierarchyLevel(byte levelNo,string name,string nameSg)
		{
			LevelNo=levelNo;
			Name=name;
			NameSg=nameSg;
		}

		public byte LevelNo { get; }
		public string Name { get; }
		public string NameSg { get; }
		public bool Selected { get; set; }
	}

	public class HierarchyEntry:BusinessObject<HierarchyEntry>,IStatusObject
	{
		public const string NameProperty=nameof(Name);

		public HierarchyEntry()
		{
			// New entries start active; every other field keeps its type default until it is set.
			IsActive=true;
		}

		public string Name { get; set; }
		public int? ParentID { get; set; }
		public string ParentInfo { get; set; }
		public int Children { get; set; }
		public bool IsActive { get; set; }
	}


	public class HierarchyEntryRowItem:RowItem<HierarchyEntryRowItem,HierarchyEntry>,ISelectableObject,IStatusObject
	{
		private bool _selected;

		public const string SelectedProperty=nameof(Selected);

		public HierarchyEntryRowItem()
		{

		}

		public HierarchyEntryRowItem(HierarchyEntry entry):base(entry)
		{

		}

		public override string GetFriendlyName() 
		{
			return Name;
		}

		public bool Selected
		{
			get=>_selected; 
			set
			{
				// Nothing happens when the value is unchanged or OnPropertyChanging returns false.
				// Because value is passed by ref, the changing hook can replace it before it is
				// stored and announced.
				if(_selected!=value && OnPropertyChanging(SelectedProperty,ref value))
				{
					_selected=value;
					OnPropertyChanged(SelectedProperty);
				}
			}
		}
		public string Name => BusinessObject.Name;
		public string ParentInfo => BusinessObject.ParentInfo;
		public int? ParentID => BusinessObject.ParentID;
		public int Children => BusinessObject.Children;
		public bool IsActive => BusinessObject.IsActive;
		public bool IsLeaf { get; internal set; }

		/// <summary>
		/// A row whose business object has ID 0 counts as the "all" entry, and the comparer sorts
		/// it first.
		/// </summary>
		public bool IsAllItem=>BusinessObject.ID==0;

		public class DefaultComparer:System.Collections.Generic.IComparer<HierarchyEntryRowItem>
		{
			/// <summary>
			/// All-items sort before everything else and compare equal to each other. For example,
			/// rows with IDs 0, 5 and 7 and names "Zeta", "beta" and "Alpha" sort as the ID-0 row,
			/// then "Alpha", then "beta", using the current culture. Null arguments throw
			/// NullReferenceException.
			/// </summary>
			public int Compare(HierarchyEntryRowItem x, HierarchyEntryRowItem y)
			{
				if(x.IsAllItem && y.IsAllItem)
				{
					return 0;
				}
				else if(x.IsAllItem && !y.IsAllItem)
				{
					return -1;
				}
				else if(!x.IsAllItem && y.IsAllItem)
				{
					return 1;
				}
				return string.Compare(x.Name,y.Name,StringComparison.CurrentCulture);
			}
		}
	}
}
