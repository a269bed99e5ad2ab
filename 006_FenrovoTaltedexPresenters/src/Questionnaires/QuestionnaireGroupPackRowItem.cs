/*
 * Holds a pack's state: its parent link, the member groups sharing one matching code, and the
 * caches used by the sub-pack and display logic. Root packs come from
 * BuildRootQuestionnaireGroupPackRowItem, which groups root groups by matching code and gives them
 * no parent; child packs are created by the sub-pack builder with this pack as parent. Most
 * properties aggregate over the member groups, while Level and RootRowItem climb the parent chain.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.Utils;

namespace Fenrovo.Taltedex.Presenters.Questionnaires
{
    public partial class QuestionnaireGroupPackRowItem : RowItem<QuestionnaireGroupPackRowItem>,ISelectableObject
    {
        private QuestionnaireGroupPackRowItem _parent;
        private List<GroupRowItem> _groups;
        /// <summary>
        /// Filled on the first call to GetSubQuestionnairePackGroupRowItem and returned from then
        /// on.
        /// </summary>
        private List<QuestionnaireGroupPackRowItem> _subGroupPacks = null;
        private Func<QuestionnaireGroupPackRowItem, Boolean> _filter;
        /// <summary>
        /// Null until AllowDisplayQuestions first computes it.
        /// </summary>
        private bool? _allowDisplayQuestions = null;
        private bool _selected;

        public const String PropertyName = "Name";
        public const String PropertyThumbnailLarge = "ThumbnailLarge";
        public const String PropertyThumbnailSmall = "ThumbnailSmall";
        public const String SelectedProperty = "Selected";
        
        public void SetChildFilter(Func<QuestionnaireGroupPackRowItem, Boolean> filter)
        {
            _filter = filter;
        }

        public QuestionnaireGroupPackRowItem(QuestionnaireGroupPackRowItem parent, IEnumerable<GroupRowItem> group)
        {
            _parent = parent;
            // Copies the sequence into a list, so a lazy grouping passed in is enumerated once
            // here.
            _groups = new List<GroupRowItem>(group);
        }

        /// <summary>
        /// Derived from the matching code, so two packs with the same code get the same ID.
        /// </summary>
        public override Int32 ID => HashHelper.GetHashCode(this.MatchingCode);

        public QuestionnaireGroupPackRowItem Parent
        {
            get
            {
                return _parent;
            }
        }

        public IList<GroupRowItem> GroupRowItems
        {
            get
            {
                return _groups;
            }
        }

        public QuestionnaireGroupPackRowItem RootRowItem
        {
            get
            {
                if (this._parent != null)
                {
                    return _parent.RootRowItem;
                }
                return this;
            }
        }

        public IList<QuestionPackRowItem> Questions { get; set; }

        public String Name
        {
            get
            {
                if (this.Parent==null)
                {
                    // A root pack shows its questionnaire's category name when one is set; other
                    // packs, or a root without a questionnaire, fall back to the first group's
                    // name.
                    var q= AnyGroup.BusinessObject.Questionnaire;
                    if (q != null)
                    {
                        return q.CategoryName;
                    }
                }
                return AnyGroup?.Name;
            }
        }
        /// <summary>
        /// All member groups were grouped by this code, so reading it from the first non-null group
        /// represents the whole pack.
        /// </summary>
        public String MatchingCode => AnyGroup?.BusinessObject.MatchingCode;

        public String ImagePath
        {
            get
            {
                // Takes the first member group with a non-empty image path, or null if none has
                // one.
                return GroupRowItems.FirstOrDefault(p => !String.IsNullOrEmpty(p?.ImagePath))?.ImagePath;
            }
        }

        private GroupRowItem AnyGroup
        {
            get { return GroupRowItems.FirstOrDefault(p => p != null); }
        }

        public int CountResponses
        {
            get { return GroupRowItems.Sum(p => p.CountResponses); }
        }

        public bool HasGroupPackResponses()
        {
            return GroupRowItems.FirstOrDefault(p => p.CountResponses > 0) != null;
        }

        public int CountQuestions
        {
            get { return GroupRowItems.Sum(p => p.CountQuestions); }
        }

        /// <summary>
        /// Formats as responses over questions, for example "3 / 10".
        /// </summary>
        public String InfoProgress => String.Format("{0} / {1}", CountResponses, CountQuestions);

        public int Level
        {
            get
            {
                if (Parent != null)
                {
                    return Parent.Level + 1;
                }

                return 0;
            }
        }

        public int QuestionMaskLevel
        {
            get
            {
                int _qMask = 0;
                foreach (var v in this.GroupRowItems)
                {
                    // Bitwise OR merges the masks: members with masks 1 and 2 give 3.
                    _qMask |= v.BusinessObject.QuestionMaskLevel;
                }
                return _qMask;
            }
        }
        public int QuestionMaskLevelPacked
        {
            get
            {
                // Level goes in bits 24 and up and the mask in the low bits: level 2 with mask 5
                // gives 0x02000005. The two parts stay separable only while the mask fits in 24
                // bits.
                return (Level << 24) | QuestionMaskLevel;
            }
        }



        public static IList<QuestionnaireGroupPackRowItem> BuildRootQuestionnaireGroupPackRowItem(IEnumerable<GroupRowItem> listRootGroups)
        {
            // OrderBy is stable and GroupBy keeps the order of first occurrence, so root packs
            // come out ordered by the lowest SortOrder among their members; groups with an empty
            // matching code get no pack.
            var grouping = listRootGroups.OrderBy(q => q.Questionnaire.SortOrder).Where(q => !String.IsNullOrEmpty(q.BusinessObject.MatchingCode)).
                GroupBy(q => q.BusinessObject.MatchingCode);

            var list = new List<QuestionnaireGroupPackRowItem>();
            foreach (var r in grouping)
            {
                // Root packs have no parent, which gives them level 0.
                list.Add(new QuestionnaireGroupPackRowItem(null, r));
            }
            return list;
        }

    }


}
