/*
 * Base view holder for a questionnaire question row. It keeps the answer class ID and a weak
 * reference to the question operation given at construction, and it looks up the icon, label and
 * response widgets. Each OnUpdate sets the selection colour, icon and label, then calls
 * UpdateWidgetResponse. Editable subclasses extend InitializeViews and Dispose and override
 * UpdateWidgetResponse and SaveWidgetResponse.
 */
using Android.Graphics;
using Android.Widget;
using System;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.UI.Controls;
using Fenrovo.Taltedex.Business.Model.Questionnaires;
using Fenrovo.Taltedex.Presenters.Questionnaires;

namespace Fenrovo.Taltedex.Questionnaires
{
    internal partial class QuestionRowItemHolder : RowItemViewHolder<QuestionRowItem>
    {
        protected int _answerClassID;

        /// <summary>
        /// Held weakly so this holder does not keep the operation alive; users call TryGetTarget
        /// and skip their work when the operation has been collected.
        /// </summary>
        protected readonly WeakReference<IQuestionOperation> _questionOperation;

        internal const string ActionDelete = "DeleteQuestion";

        public KeyboardHandler KeyboardHandler { get; set; }

        public QuestionRowItemHolder(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public QuestionRowItemHolder(Android.Views.View itemView, IQuestionOperation questionOperation, int answerClassID) : base(itemView)
        {
            _answerClassID = answerClassID;
            _questionOperation = new WeakReference<IQuestionOperation>(questionOperation);
        }

        public ImageView IconWidget { get; protected set; }
        public TextView QuestionWidget { get; protected set; }
        public TextView ResponseWidget { get; protected set; }

        /// <summary>
        /// Resolved from the stored ID on every read rather than cached.
        /// </summary>
        public AnswerClass AnswerClass
        {
            get { return AnswerClass.GetByID(_answerClassID); }
        }

        /// <summary>
        /// Null when the bound item is not a QuestionRowItem.
        /// </summary>
        protected QuestionRowItem RowItem
        {
            get { return BindedItem as QuestionRowItem; }
        }

        public override void InitializeViews()
        {
            IconWidget = ItemView.FindViewById<ImageView>(Resource.Id.IconWidget);
            QuestionWidget = ItemView.FindViewById<TextView>(Resource.Id.Text1Widget);
            ResponseWidget = ItemView.FindViewById<TextView>(Resource.Id.Text2Widget);
        }

        /// <summary>
        /// Clears the icon's image before disposing the widgets, then nulls the properties so later
        /// code sees no widget.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                UIHelper.ClearImageView(IconWidget);

                IconWidget?.Dispose();
                QuestionWidget?.Dispose();
                ResponseWidget?.Dispose();

                IconWidget = null;
                QuestionWidget = null;
                ResponseWidget = null;
            }

            base.Dispose(disposing);
        }


        protected override void OnUpdate(QuestionRowItem item, bool isExpanded, string highlightedText)
        {
            if (item.Selected)
            {
                ItemView.SetBackgroundColor(UIHelper.WindowBackground);
            }
            else
            {
                ItemView.SetBackgroundColor(Color.Transparent);
            }

            // Rows filled by image recognition get their icon drawn with the ImageRecognitionLayer
            // mask, and other rows get the plain icon.
            if (item.IsFilledByIR)
            {
                IconWidget.SetMaskedIcon(item.ImagePath, "ImageRecognitionLayer", Resource.Drawable.default_response);
            }
            else
                IconWidget.SetIcon(item.ImagePath, Resource.Drawable.default_response);

            if (QuestionWidget != null)
            {
                QuestionWidget.Text = item.Label;

                // The label is coloured only when it carries the questionnaire name: warning
                // colour until the item's group has completed its mandatory part, normal text
                // colour after that.
                if (QuestionRowItem.HasLabelQuestionnaireName)
                {
                    QuestionWidget.SetTextColor(item.Group.HasCompletedMandatoryGroup() ? UIHelper.TextColor : UIHelper.WarningColor);
                }
            }

            UpdateWidgetResponse();
        }

        /// <summary>
        /// Runs from OnUpdate and from subclasses after saving. The label is bold only while the
        /// row has a response.
        /// </summary>
        protected virtual void UpdateWidgetResponse()
        {
            if (RowItem.HasResponse())
                QuestionWidget.SetTypeface(null, TypefaceStyle.Bold);
            else
                QuestionWidget.SetTypeface(null, TypefaceStyle.Normal);

            if (ResponseWidget != null)
            {
                ResponseWidget.Text = RowItem.DisplayResponse;
            }
        }

        /// <summary>
        /// Does nothing here; editable subclasses override it to store their widget's value.
        /// </summary>
        protected virtual void SaveWidgetResponse()
        {
        }
    }
}
