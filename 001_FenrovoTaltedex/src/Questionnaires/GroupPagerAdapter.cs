/*
 * Supplies one ViewPager page per group row and delegates each page's content to the owning
 * QuestionnaireFragment. Each page view is tagged with a Java Integer holding its group ID.
 * InstantiateItem returns that tag as the pager's key object, IsViewFromObject matches on it, and
 * DestroyItem looks the view up by it. DestroyItem resets the tag to -1, and FinishUpdate then
 * removes leftover children tagged -1 or left empty.
 */
using System;
using System.Collections.Generic;
using Android.Support.V4.View;
using Android.Views;
using AView = Android.Views.View;

using Fenrovo.Taltedex.Presenters.Questionnaires;

namespace Fenrovo.Taltedex.Questionnaires
{
	class GroupPagerAdapter : PagerAdapter
	{
		QuestionnaireFragment _fragment;
		LayoutInflater _layoutInflater;
		IList<GroupRowItem> _items;

		public GroupPagerAdapter(QuestionnaireFragment fragment, IList<GroupRowItem> items)
		{
			_fragment = fragment;
			_layoutInflater = (LayoutInflater)fragment.Context.GetSystemService(Android.Content.Context.LayoutInflaterService);
			_items = items;
		}

		public override int Count => _items.Count;

		/// <summary>
		/// Replaces the whole list and tells the pager to rebuild its pages against the new count
		/// and items.
		/// </summary>
		public void ChangeItems(IList<GroupRowItem> items)
		{
			_items = items;
			NotifyDataSetChanged();
		}

		public IList<GroupRowItem> PagerItems => _items;

		public GroupRowItem GetItem(int itemPosition)
		{
			// Returns null for an out-of-range position instead of throwing, and DestroyItem
			// checks for that null.
			if (itemPosition < 0 || itemPosition >= _items.Count)
			{
				return null;
			}
			return _items[itemPosition];
		}

		public int IndexOfTag(int tagID)
		{
			// Stays -1 when no row has the ID; on duplicate IDs the first match wins.
			var index = -1;
			for (var i = 0; i < _items.Count; i++)
			{
				if (_items[i].ID == tagID)
				{
					index = i;
					break;
				}
			}
			return index;
		}

		public override bool IsViewFromObject(AView view, Java.Lang.Object obj)
		{
			// Matches when the view carries the same Integer tag that InstantiateItem returned as
			// its key.
			return view.Tag != null && (Java.Lang.Integer)view.Tag == (Java.Lang.Integer)obj;
		}

		public override Java.Lang.Object InstantiateItem(ViewGroup container, int position)
		{
			var item = _items[position];
			int layoutId = Resource.Layout.todo_PackQuestionnaire;
			// Leaf groups get the questions layout; other groups get the layout listing their
			// subgroups.
			if (item.IsLeaf)
			{
				layoutId = Resource.Layout.todo_PackQuestionnaireQuestions;
			}
			if (_layoutInflater.Inflate(layoutId, container, false) is ViewGroup view)
			{
				view.Tag = new Java.Lang.Integer(item.ID);
				container.AddView(view);
				// The view is added to the container before the fragment fills it in for this
				// item.
				_fragment.ConfigurePage(view, item, position);
				return view.Tag;
			}
			// Key returned when the inflated root is not a ViewGroup, in which case no view is
			// added.
			return new Java.Lang.Integer(-1);
		}

		public override void DestroyItem(ViewGroup container, int position, Java.Lang.Object obj)
		{
			using (var view = container.FindViewWithTag(obj) as ViewGroup)
			{
				if (view != null)
				{
					var item = GetItem(position);
					container.RemoveView(view);
					// Tag -1 marks the view as detached so that FinishUpdate clears it if it is
					// still in the container.
					view.Tag = new Java.Lang.Integer(-1);
					if (item != null)
					{
						_fragment.DestroyPage(view, item, position);
					}
				}
			}
		}

		public override void FinishUpdate(ViewGroup container)
		{
			base.FinishUpdate(container);
			for (int i = 0; i < container.ChildCount; i++)
			{
				if (container.GetChildAt(i) is ViewGroup view)
				{
					// A page is dropped if its tag is -1 or it has no children.
					if ((int)view.Tag == -1 ||
					   view.ChildCount == 0)
					{
						container.RemoveView(view);
					}
				}
			}
		}
	}
}
