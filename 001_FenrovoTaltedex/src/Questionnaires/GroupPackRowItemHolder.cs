/*
 * Binds one questionnaire group pack row. It shows the name with highlighting, the group icon,
 * progress text and bar, photo and image-link indicators, and a circles strip for the question
 * level and mask. InitializeViews looks up each child view once. OnUpdate fills them from the item
 * every time the row is bound. Dispose releases the images and then every child reference.
 */
using System;
using Android.Content.Res;
using Android.Graphics;
using Android.Support.V4.View;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using Fenrovo.CompactFramework.Localization;
using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.UI.Controls;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.Taltedex.Presenters.Questionnaires;

namespace Fenrovo.Taltedex.Questionnaires
{
    internal class GroupPackRowItemHolder : RowItemViewHolder<QuestionnaireGroupPackRowItem>
    {
        #region Fields

	    private ImageView _groupImage;
		private ImageView _infoShowImage;
		private ImageView _infoTakeImage;
        private CirclesLevelView _groupMaskLevelView;
        private TextView _groupNameTextView;
	    private TextView _responseInfoTextView;
		private ProgressBar _progress;

	    internal const string ActionDelete = "DeleteGroupPack";

        #endregion

        #region Constructors

	    public GroupPackRowItemHolder(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer)
			: base(javaReference, transfer)
	    {
	    }

	    public GroupPackRowItemHolder(View itemView) 
		    : base(itemView)
	    {
	    }

	    #endregion

		#region Initialization of items


		public override void InitializeViews()
		{
			_groupImage = ItemView.FindViewById<ImageView>(Resource.Id.groupImage);
			_groupNameTextView = ItemView.FindViewById<TextView>(Resource.Id.groupName);
			_infoShowImage = ItemView.FindViewById<ImageView>(Resource.Id.infoShowImage);
			_infoTakeImage = ItemView.FindViewById<ImageView>(Resource.Id.infoTakeImage);
			_responseInfoTextView = ItemView.FindViewById<TextView>(Resource.Id.responseInfoTextView);
			_groupMaskLevelView = ItemView.FindViewById<CirclesLevelView>(Resource.Id.GroupMaskLevelView);
			_progress = ItemView.FindViewById<ProgressBar>(Resource.Id.progressBar);
		}

		protected override void Dispose(bool disposing)
	    {
		    if (disposing)
		    {
			    // The image content is released before the view wrappers themselves are disposed.
			    UIHelper.DestroyImageView(ref _groupImage);
			    UIHelper.DestroyImageView(ref _infoTakeImage);
			    UIHelper.DestroyImageView(ref _infoShowImage);

			    DisposeHelper.DisposeAndNullify(ref _groupImage);
			    DisposeHelper.DisposeAndNullify(ref _groupNameTextView);
			    DisposeHelper.DisposeAndNullify(ref _infoShowImage);
			    DisposeHelper.DisposeAndNullify(ref _infoTakeImage);
			    DisposeHelper.DisposeAndNullify(ref _responseInfoTextView);
			    DisposeHelper.DisposeAndNullify(ref _progress);
			    DisposeHelper.DisposeAndNullify(ref _groupMaskLevelView);
			}
			base.Dispose(disposing);
	    }

        #endregion

        #region Update

	    protected override void OnUpdate(QuestionnaireGroupPackRowItem item, bool isExpanded, string highlightedText)
	    {
			if (item.Selected)
			{
				ItemView.SetBackgroundColor(UIHelper.WindowBackground);
			}
		    else
		    {
		        ItemView.SetBackgroundColor(Color.Transparent);
            }

			_groupNameTextView.SetHighlightedText(item.Name, highlightedText);
			_groupImage.SetIcon(item.ImagePath, Resource.Drawable.ic_group, 1f, true);

			_responseInfoTextView.Text = item.InfoProgress;

			// Integer percentage of responses to questions: 7 of 9 gives 700/9=77. No questions
			// gives 0, and the result is clamped to 0..100, so more responses than questions shows
			// 100.
			int progress = 0;
			if (item.CountQuestions != 0)
			{
				progress = (100 * item.CountResponses) / item.CountQuestions;
			}

			if (progress < 0)
			{
				progress = 0;
			}

			if (progress > 100)
			{
				progress = 100;
			}
		    _progress.Progress = progress;

			// Both indicators are cleared first because a reused row may still show the previous
			// item's icons.
			UIHelper.ClearImageView(_infoTakeImage);
			UIHelper.ClearImageView(_infoShowImage);
			string photoStatus = item.GetImageInfoPhotoState();
			// The photo state takes the first indicator slot. When it is present, the image-link
			// icon moves to the second slot; with only a link, the link uses the first slot.
			ImageView infoImage = _infoTakeImage;
			if (!string.IsNullOrEmpty(photoStatus))
			{
				_infoTakeImage.SetImageResource(ResourceHelper.GetDrawableID(photoStatus, Android.App.Application.Context, true));
				infoImage = _infoShowImage;
			}

			if (item.HasOneImageLink())
			{
				infoImage.SetImageResource(ResourceHelper.GetDrawableID("QuestionnaireInfoImageLink", Android.App.Application.Context, true));
			}

		    // Text colour and progress tint are normal when all mandatory groups are complete, and
		    // the warning colour otherwise.
		    if (item.HasCompletedAllMandatoryGroup())
		    {
			    _responseInfoTextView.SetTextColor(UIHelper.TextColor);

				ViewCompat.SetBackgroundTintList(_progress, ColorStateList.ValueOf(UIHelper.TextColor));
				ViewCompat.SetBackgroundTintMode(_progress, PorterDuff.Mode.SrcIn);
			}
		    else
		    {
				_responseInfoTextView.SetTextColor(UIHelper.WarningColor);

				ViewCompat.SetBackgroundTintList(_progress, ColorStateList.ValueOf(UIHelper.WarningColor));
				ViewCompat.SetBackgroundTintMode(_progress, PorterDuff.Mode.SrcIn);
			}

		    // The packed value carries the level in its top byte and the question mask in its low
		    // 24 bits.
		    _groupMaskLevelView.SetMaskLevel(item.QuestionMaskLevelPacked);
        }

	    #endregion

    }
}
