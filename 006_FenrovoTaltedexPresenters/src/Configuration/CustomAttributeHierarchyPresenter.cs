/*
 * Feeds a hierarchy view with the levels and entries of the custom attribute selected by the
 * view's AttributeID. Loading the view data reads that attribute, builds the level descriptors and
 * then defers to the base load. GetCurrentLevelEntries and GetParentEntryID read the attribute
 * stored at that point, so they depend on that load having run. Entries below level 1 also carry
 * their parent's name, fetched with one query for all distinct parent IDs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Business.Model.Common;

namespace Fenrovo.Taltedex.Presenters.Configuration
{
	public class CustomAttributeHierarchyPresenter: HierarchyPresenter<ICustomAttributeHierarchyView>
    {
        /// <summary>
        /// Set in OnBeginLoadViewDataAsync and null before it.
        /// </summary>
        private CustomAttributeInfo _attributeInfo;

        protected override System.Threading.Tasks.Task OnBeginLoadViewDataAsync()
        {
            _attributeInfo = CustomAttributeInfo.GetByID(View.AttributeID);

            List<HierarchyLevel> levels = new List<HierarchyLevel>();
            // Levels are numbered from 1 to Levels inclusive, and a level GetLevel cannot find is
            // skipped; for example, Levels = 3 with level 2 missing yields levels 1 and 3 only.
            for(byte i = 1; i <= _attributeInfo.Levels; i++)
            {
                CustomAttributeHierarchyLevel level = _attributeInfo.GetLevel(i);
                if(level != null)
                    levels.Add(new HierarchyLevel(i, level.Name, level.NameSg));
            }
            // Assigned before the base load so the level information is already on the view when
            // the base load runs.
            View.HierarchyInfo = new HierarchyInfo(_attributeInfo.FilterText, levels);

            return base.OnBeginLoadViewDataAsync();
        }

        protected override BusinessObjectConnector<HierarchyEntry> CreateConnector()
        {
            throw new NotImplementedException();
        }

        protected override List<HierarchyEntry> GetCurrentLevelEntries()
        {
            // Both queries take the same arguments, and OnlyUsed only decides which one is used.
            var items = View.OnlyUsed 
                ? CustomAttributeHierarchyItem.GetOnlyUsedItems(_attributeInfo.ID, _attributeInfo.Entity, CurrentLevel.LevelNo, CurrentParentIDs, !IsLeafLevelSelected, View.IncludeAllItem) 
                : CustomAttributeHierarchyItem.GetItems(_attributeInfo.ID, _attributeInfo.Entity, CurrentLevel.LevelNo, CurrentParentIDs, !IsLeafLevelSelected, View.IncludeAllItem);

            // Level 1 entries have no parent, so ParentID and ParentInfo stay unset and no parent
            // lookup is made.
            if (CurrentLevel.LevelNo == 1)
                return items.Select(item => new HierarchyEntry()
                {
                    ID = item.ID,
                    Name = item.Name,
                    Children = item.Children,
                    IsActive = item.IsActive
                }).ToList();

            // One lookup fetches the previous level's items, limited to the distinct non-null
            // parent IDs; items with ParentID 5, 5, 7 and null query only IDs 5 and 7.
            Dictionary<int, CustomAttributeHierarchyItem> parentList = CustomAttributeHierarchyItem.GetByFilter(
                CustomAttributeHierarchyItem.BuildFilterSpecification(_attributeInfo.ID, Convert.ToByte(CurrentLevel.LevelNo - 1)).And(
                CustomAttributeHierarchyItem.PropertyIn("ID", items.Where(x => x.ParentID.HasValue).Select(x => x.ParentID).Distinct().ToArray())), _attributeInfo.Entity)
                .ToDictionary(x => x.ID, x => x);

            List <HierarchyEntry> result = new List<HierarchyEntry>();
            foreach (var item in items)
                result.Add(new HierarchyEntry()
                {
                    ID = item.ID,
                    Name = item.Name,
                    Children = item.Children,
                    IsActive = item.IsActive,
                    ParentID = item.ParentID,
                    ParentInfo = item.ParentID.HasValue && parentList.ContainsKey(item.ParentID.Value) ? parentList[item.ParentID.Value].Name : null
                });
            return result;
        }

        protected override int? GetParentEntryID(int entryID, byte levelNo)
        {
            // Level 1 has no parent, and on other levels an entry that cannot be found also yields
            // null.
            if (levelNo == 1)
                return null;

            var attribute = CustomAttributeHierarchyItem.GetByID(entryID, _attributeInfo.Entity);
            return attribute?.ParentID;
        }
    }
}
