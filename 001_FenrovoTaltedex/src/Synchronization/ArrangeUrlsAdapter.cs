/*
 * Backs a list dialog in which the user reorders URL strings. Each row shows a URL with two arrow
 * images, and a click on an arrow moves that URL one place within the adapter. MoveUp and MoveDown
 * record which positions moved and when. GetView, which the list calls again after the adapter
 * changes, reads that record and briefly animates the rows involved in the move.
 */
using Android.Content;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using System;
using System.Collections.Generic;
using Android.Runtime;
using Java.Interop;

namespace Fenrovo.Taltedex.Synchronization
{
    public class ArrangeUrlsAdapter : ArrayAdapter<string>,View.IOnClickListener, IJavaObject, IDisposable, IJavaPeerable
    {
        /// <summary>
        /// Written by MoveUp and MoveDown and read by GetView; -1 and DateTime.MinValue mean no
        /// recent move.
        /// </summary>
        int _animPositionUp = -1;
        int _animPositionDown = -1;
        DateTime _animTime = DateTime.MinValue;
        public ArrangeUrlsAdapter(Context context, List<string> urls) : base(context, Resource.Layout.listitem_ArrangeUrls, Resource.Id.textView_ArrangeUrlsTitle, urls)
        {
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            ViewGroup rowView = base.GetView(position, convertView, parent) as ViewGroup;
            string url = GetItem(position);
            // The row's Tag holds its position. OnClick reads it back through the arrow's parent,
            // so the arrow images must sit directly inside this row group.
            rowView.Tag = position;
            using (TextView v = rowView.FindViewById<TextView>(Resource.Id.textView_ArrangeUrlsTitle))
            {
                v.Text = url;
                v.SetOnClickListener(this);
                rowView.SetOnClickListener(this);
            }
            using (ImageView v = rowView.FindViewById<ImageView>(Resource.Id.imageView_MoveUp))
            {
                v.Tag = 1;
                v.SetOnClickListener(this);
                v.Visibility = position == 0 ? ViewStates.Visible : ViewStates.Gone;
            }
            using(ImageView v = rowView.FindViewById<ImageView>(Resource.Id.imageView_MoveDown))
            {
                v.Visibility = position == 0 ? ViewStates.Gone : ViewStates.Visible;
                v.Tag = -1;
                v.SetOnClickListener(this);
            }
            // Rows are recycled across positions, so any leftover animation is cleared before
            // deciding whether this position should animate.
            rowView.ClearAnimation();
            // Only rows redrawn within 500 ms of the last move animate; later redraws, such as
            // those from scrolling, leave rows still.
            if((DateTime.Now - _animTime).TotalMilliseconds < 500)
            {
                if(position == _animPositionUp)
                {
                    Animation animation = AnimationUtils.LoadAnimation(this.Context, Resource.Animation.AnimationTest1);
                    rowView.StartAnimation(animation);
                }
                if (position == _animPositionDown)
                {
                    Animation animation = AnimationUtils.LoadAnimation(this.Context, Resource.Animation.AnimationTest);
                    rowView.StartAnimation(animation);
                }
            }
            return rowView;
        }

        /// <summary>
        /// Does nothing at position 0. Example: MoveUp(3) puts the item at 2 and marks position 3
        /// for AnimationTest1 and position 2 for AnimationTest.
        /// </summary>
        public void MoveUp(int position)
        {
            if (position <= 0)
                return;
            string item = GetItem(position);
            Remove(item);
            Insert(item, position - 1);
            _animPositionUp = position;
            _animPositionDown = position -1;
            _animTime = DateTime.Now;
        }

        public void MoveDown(int position)
        {
            // Does nothing at the last position. Example: MoveDown(1) puts the item at 2 and marks
            // position 2 for AnimationTest1 and position 1 for AnimationTest.
            if (position >= Count - 1)
                return;
            string item = GetItem(position);
            Remove(item);
            Insert(item, position + 1);
            _animPositionUp = position + 1;
            _animPositionDown = position;
            _animTime = DateTime.Now;
        }

        public void OnClick(View v)
        {
            // Only the arrow images move items; clicks on the title text or the row itself fall
            // through without effect.
            if(v is ImageView)
            {
                int position = Convert.ToInt32((v.Parent as ViewGroup).Tag);
                // The sign of the arrow's Tag selects the direction: a negative Tag calls MoveUp,
                // and anything else calls MoveDown.
                if(Convert.ToInt32(v.Tag) < 0)
                {
                    MoveUp(position);
                }
                else
                {
                    MoveDown(position);
                }
            }
        }
    }
}
