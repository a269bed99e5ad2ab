/*
 * Derives display and state information for a pack of questionnaire groups that share one matching
 * code: selection with change notification, photo requirements and progress across the member
 * groups, and the tree of child packs. Child packs are built lazily from the member groups'
 * subgroups and cached. IsLeafGroup and AllowDisplayQuestions both read that cache and build it on
 * first use. GetPathFromRoot climbs the Parent links, so its path runs from the root down.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Fenrovo.CompactFramework.Collections;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.Utils;

namespace Fenrovo.Taltedex.Presenters.Questionnaires
{
    public partial class QuestionnaireGroupPackRowItem : RowItem<QuestionnaireGroupPackRowItem>
    {
        public bool Selected
        {
            get => _selected;
            set
            {
                // The value is passed by ref, so the changing handler can replace it before it is
                // stored; a false result from that call cancels the change and no changed
                // notification is raised.
                if (_selected != value && OnPropertyChanging(SelectedProperty, ref value))
                {
                    _selected = value;
                    OnPropertyChanged(SelectedProperty);
                }
            }
        }

        public bool IsLeafGroup()
        {
            // Calling this builds and caches the child packs if they were not built yet.
            return GetSubQuestionnairePackGroupRowItem().IsNullOrEmpty();
        }
        
        public bool CanTakePictures()
        {
            return GroupRowItems.Any(p => p.BusinessObject.CanTakePhoto);
        }

        public bool MustTakePictures()
        {
            return GroupRowItems.Any(p => p.BusinessObject.MustTakePhoto);
        }

        public bool HasOneImageLink()
        {
            return GroupRowItems.Any(p => p.HasImageLink());
        }

        public bool HasOnePhotoTaken()
        {
            var group = GroupRowItems.FirstOrDefault(p => p.HasPhotosTaken());
            return group != null;
        }

        public bool HasCompletedAllMandatoryGroup()
        {
            // True when no member group fails the mandatory check, which includes a pack with no
            // groups.
            var findGroup = GroupRowItems.FirstOrDefault(p => !(p.HasCompletedMandatoryGroup()));
            return findGroup == null;
        }

        public string GetImageInfoPhotoState()
        {
            // Grouping every item under the constant key 1 folds all groups into a single
            // grouping, so each Sum runs over the whole pack; nullable sums skip null members.
            var sum = GroupRowItems.GroupBy(g => 1).
                Select(sumG => 
                    new
                    {
                        SumCanTakePictures = sumG.Sum(x => x?.ResultInfo.CanTakePictures),
                        SumTakenPictures = sumG.Sum(x => x?.ResultInfo.TakenPictures),
                        SumMustTakePictures = sumG.Sum(x => x?.ResultInfo.MustTakePictures),
                        SumTakenMustPictures = sumG.Sum(x => x?.ResultInfo.TakenMustPictures),
                    }).FirstOrDefault();
            // An empty group list yields no grouping, so FirstOrDefault returns null here.
            if (sum==null)
            {
                return string.Empty;
            }

            // Mandatory photos take priority over optional ones: with 3 mandatory and 2 taken the
            // result is the mandatory-pending state, and with 3 of 3 taken it is the
            // mandatory-taken state.
            if (sum.SumMustTakePictures > 0)
            {
                if (sum.SumMustTakePictures > sum.SumTakenMustPictures)
                {
                    return "QuestionnaireInfoPhotoMandatory";
                }
                else
                {
                    return "QuestionnaireInfoPhotoMandatoryTaken";
                }
            }
            else if (sum.SumCanTakePictures > 0)
            {
                if (sum.SumTakenPictures > 0)
                {
                    return "QuestionnaireInfoPhotoTaken";
                }
                else
                {
                    return "QuestionnaireInfoPhoto";
                }
            }
            return string.Empty;
        }

        public bool AllowDisplayQuestions()
        {
            // The first computed answer is reused on every later call.
            if (_allowDisplayQuestions.HasValue)
            {
                return _allowDisplayQuestions.Value;
            }
            // Questions may be shown when the pack has no child packs, or when none of its child
            // packs has children of its own; a grandchild pack anywhere sets the answer to false.
            _allowDisplayQuestions = true;
            var subGroup = GetSubQuestionnairePackGroupRowItem();
            if (subGroup == null || subGroup.Count == 0)
            {
                return _allowDisplayQuestions.Value;
            }
            foreach (var s in subGroup)
            {
                var subSubGroup = s.GetSubQuestionnairePackGroupRowItem();
                if (subSubGroup != null && subSubGroup.Count > 0)
                {
                    _allowDisplayQuestions = false;
                    break;
                }
            }
            return _allowDisplayQuestions.Value;
        }

        public IList<QuestionnaireGroupPackRowItem> GetSubQuestionnairePackGroupRowItem()
        {
            if (_subGroupPacks != null)
            {
                return _subGroupPacks;
            }
            // Subgroups of all member groups are flattened, those with an empty matching code are
            // dropped, and the rest are grouped by code; if groups A and B each have a subgroup
            // with code X, both land in one child pack.
            var subGroupBy = _groups.SelectMany(g => g.GetSubgroupRowItems(), (g, childGroup) => new { Group = g, ChildGroup = childGroup })
                .Where(a => !string.IsNullOrEmpty(a.ChildGroup.BusinessObject.MatchingCode))
                .GroupBy(a => a.ChildGroup.BusinessObject.MatchingCode, a => a.ChildGroup);

            _subGroupPacks = new List<QuestionnaireGroupPackRowItem>();
            foreach (var e in subGroupBy)
            {
                // This pack becomes the parent, which drives Level, RootRowItem and
                // GetPathFromRoot of the child.
                _subGroupPacks.Add(new QuestionnaireGroupPackRowItem(this, e));
            }

            return _subGroupPacks;
        }

        /// <summary>
        /// Recurses only into child packs already built; it does not build new ones or drop the
        /// cached list.
        /// </summary>
        public void ClearSubgroupCache()
        {
            Questions = null;
            if (_subGroupPacks != null)
            {
                Questions = null;
                foreach (QuestionnaireGroupPackRowItem qp in _subGroupPacks)
                {
                    qp.ClearSubgroupCache();
                }
            }
        }
        public IList<String> GetPathFromRoot()
        {
            // The root starts the list and each level appends its own code on the way back, so a
            // root A with child B gives [A, B].
            var list = Parent == null ? new List<String>(10) : Parent.GetPathFromRoot();
            list.Add(this.MatchingCode);
            return list;
        }
    }
    
    
}
