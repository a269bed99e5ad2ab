using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Views;
using Android.Widget;
using Fenrovo.CompactFramework;
using Fenrovo.CompactFramework.Log;
using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.UI.Controls;
using Fenrovo.Taltedex.Properties;
using Fenrovo.Taltedex.Business.Model.Questionnaires;
using Fenrovo.Taltedex.Presenters.Questionnaires;
using Fenrovo.Taltedex.Presenters.Questions;
using Android.Support.Design.Widget;
using Android.Support.V4.View;
using Android.Support.V7.App;
using Android.Support.V7.Widget;
using Fenrovo.CompactFramework.Storage;

namespace Fenrovo.Taltedex.Questionnaires
{
    /// <summary>
    /// Pages through group packs; each page is keyed by the item's MatchingCode, which is returned
    /// from InstantiateItem and stored as the page's view Tag.
    /// </summary>
    internal class GroupPackPagerAdapter : PagerAdapter
    {
        private QuestionnairePackFragment _fragment;
        private LayoutInflater _layoutInflater;
        private readonly IList<QuestionnaireGroupPackRowItem> _items;

        public GroupPackPagerAdapter(QuestionnairePackFragment fragment, IList<QuestionnaireGroupPackRowItem> items)
        {
            _fragment = fragment;
            _layoutInflater = (LayoutInflater)fragment.Context.GetSystemService(Context.LayoutInflaterService);
            _items = items;
        }
        
        public override int Count => _items.Count;

        public IList<QuestionnaireGroupPackRowItem> PagerItems => _items;

        public QuestionnaireGroupPackRowItem GetItem(int itemPosition)
        {
            if (itemPosition < 0 || itemPosition >= _items.Count)
            {
                return null;
            }

            return _items[itemPosition];
        }

        /// <summary>
        /// Returns the first position whose MatchingCode equals tagID, or -1 when none matches.
        /// </summary>
        public int IndexOfTag(string tagID)
        {
            var pos = -1;
            for (var i = 0; i < _items.Count; i++)
            {
                if (_items[i].MatchingCode == tagID)
                {
                    pos = i;
                    break;
                }
            }

            return pos;
        }

        /// <summary>
        /// Works only because InstantiateItem returns the page Tag string as the page key; two
        /// items with the same MatchingCode would match each other's pages.
        /// </summary>
        public override bool IsViewFromObject(View view, Java.Lang.Object obj)
        {
            return (string)(view.Tag) == (string)obj;
        }

        public override Java.Lang.Object InstantiateItem(ViewGroup container, int position)
        {
            var packItem = _items[position];
            var layoutResources = Resource.Layout.form_item_questionnaire_GrupPackDetail;

            // Leaf groups hold questions directly, so they use the question-list layout instead of
            // the group detail layout.
            if (packItem.IsLeafGroup())
            {
                layoutResources = Resource.Layout.form_item_questionnaire_QuestionsList;
            }

            var pageView = _layoutInflater.Inflate(layoutResources, container, false) as ViewGroup;
          
            if (pageView != null)
            {
                // The Tag must be set before ConfigurePage and before returning it, since both
                // page lookup and IsViewFromObject go through it.
                pageView.Tag = packItem.MatchingCode;
                container.AddView(pageView);
               
                _fragment.ConfigurePage(pageView, packItem, position);

                return pageView.Tag;
            }

            // Returned only when inflation gives no ViewGroup; that key is not a string, so the
            // cast in IsViewFromObject will not match it to any view.
            return new Java.Lang.Integer(-1);
        }

        public override void DestroyItem(ViewGroup container, int position, Java.Lang.Object obj)
        {
            // Finds the page by the string key returned from InstantiateItem; nothing is done if
            // it is already gone.
            var viewTag = container.FindViewWithTag(obj);
            var page = viewTag as ViewGroup;
            if (page != null)
            {
                var item = _items[position];
                _fragment.DestroyPage(page, item, position);

                // The Tag is cleared before removal so FinishUpdate treats any page left behind as
                // stale.
                page.Tag = null;
                container.RemoveView(page);
                page.Dispose();
            }
        }

       
        /// <summary>
        /// Removes children with no Tag or no content after each update. Removing while counting up
        /// skips the child that moves into the freed slot.
        /// </summary>
        public override void FinishUpdate(ViewGroup container)
        {
            base.FinishUpdate(container);
            for (var i = 0; i < container.ChildCount; i++)
            {
                var page = container.GetChildAt(i) as ViewGroup;
                if (page != null)
                {
                    if (page.Tag == null || page.ChildCount == 0)
                    {
                        container.RemoveView(page);
                    }
                }
            }
        }
    }


    /// <summary>
    /// Same paging and tagging rules as GroupPackPagerAdapter, but every page is a question list.
    /// </summary>
    internal class QuestionPackPagerAdapter : PagerAdapter
    {
        private QuestionnairePackFragment _fragment;
        private LayoutInflater _layoutInflater;
        private readonly IList<QuestionPackRowItem> _items;

        public QuestionPackPagerAdapter(QuestionnairePackFragment fragment, IList<QuestionPackRowItem> items)
        {
            _fragment = fragment;
            _layoutInflater = (LayoutInflater)fragment.Context.GetSystemService(Context.LayoutInflaterService);
            _items = items;
        }

        public override int Count => _items.Count;

        public IList<QuestionPackRowItem> PagerItems => _items;

        public QuestionPackRowItem GetItem(int itemPosition)
        {
            if (itemPosition < 0 || itemPosition >= _items.Count)
            {
                return null;
            }

            return _items[itemPosition];
        }

        public int IndexOfTag(string tagID)
        {
            var pos = -1;
            for (var i = 0; i < _items.Count; i++)
            {
                if (_items[i].MatchingCode == tagID)
                {
                    pos = i;
                    break;
                }
            }

            return pos;
        }

        public override bool IsViewFromObject(View view, Java.Lang.Object obj)
        {
            return (string)(view.Tag) == (string)obj;
        }

        public override Java.Lang.Object InstantiateItem(ViewGroup container, int position)
        {
            var packItem = _items[position];
            var layoutResources = Resource.Layout.form_item_questionnaire_QuestionsList;
            
            var pageView = _layoutInflater.Inflate(layoutResources, container, false) as ViewGroup;

            if (pageView != null)
            {
                pageView.Tag = packItem.MatchingCode;
                container.AddView(pageView);

                _fragment.ConfigurePage(pageView, packItem, position);

                return pageView.Tag;
            }

            return new Java.Lang.Integer(-1);
        }

        public override void DestroyItem(ViewGroup container, int position, Java.Lang.Object obj)
        {
            var viewTag = container.FindViewWithTag(obj);
            var page = viewTag as ViewGroup;
            if (page != null)
            {
                var item = _items[position];
                _fragment.DestroyPage(page, item, position);

                page.Tag = null;
                container.RemoveView(page);
                page.Dispose();
            }
        }


        public override void FinishUpdate(ViewGroup container)
        {
            base.FinishUpdate(container);
            for (var i = 0; i < container.ChildCount; i++)
            {
                var page = container.GetChildAt(i) as ViewGroup;
                if (page != null)
                {
                    if (page.Tag == null || page.ChildCount == 0)
                    {
                        container.RemoveView(page);
                    }
                }
            }
        }
    }
}
