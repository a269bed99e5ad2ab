/*
 * Two spinner adapters bind lists of pack row items to a spinner: one for group packs, one for
 * question packs. Both follow the same pattern. The closed spinner shows only the selected
 * position as "n/total", centred. The open drop-down lists each item's own label. Item IDs come
 * from the row item's ID. Each adapter forwards its drop-down theme to a
 * ThemedSpinnerAdapterHelper built from the construction context.
 */
using Android.Content;
using Android.Content.Res;
using Android.Support.V7.App;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using Fenrovo.Taltedex.Presenters.Questionnaires;

namespace Fenrovo.Taltedex.Questionnaires
{
    /// <summary>
    /// Spinner adapter for group packs; drop-down rows show each pack's Name.
    /// </summary>
    internal class GroupPackComboBoxAdapter : ArrayAdapter<QuestionnaireGroupPackRowItem>, IThemedSpinnerAdapter
    {
        // Need our own helper object for compatibility support
        readonly ThemedSpinnerAdapterHelper _dropDownHelper;

        /// <summary>
        /// Runtime constructor for wrapping an existing Java object; it runs only the base
        /// construction.
        /// </summary>
        public GroupPackComboBoxAdapter(System.IntPtr handle, Android.Runtime.JniHandleOwnership transfer) : base(handle, transfer)
        {
        }

        public GroupPackComboBoxAdapter(Context context, System.Collections.Generic.IList<QuestionnaireGroupPackRowItem> list)
            : base(context, Resource.Layout.abc_list_menu_item_layout, list)
        {
            // Specify the layout to use when the list of choices appears
            SetDropDownViewResource(Resource.Layout.support_simple_spinner_dropdown_item);
            // The helper is created from the same context as the adapter, so its theme comes from
            // that context until DropDownViewTheme is set.
            _dropDownHelper = new ThemedSpinnerAdapterHelper(context);
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var textWidget = base.GetView(position, convertView, parent);
          
            if (textWidget is TextView textView)
            {
                // Position is zero-based, so the third of five items shows "3/5"; Count is read on
                // every bind, so the total follows changes to the list.
                textView.Text = $"{position + 1}/{Count}";
                textView.Gravity = GravityFlags.Center;
                textView.TextAlignment = TextAlignment.Center;
            }
            return textWidget;
        }

        public override View GetDropDownView(int position, View convertView, ViewGroup parent)
        {
            var textWidget = base.GetView(position, convertView, parent);
            var itemView = GetItem(position);
            if (textWidget is TextView textView)
            {
                // Replaces the text the base adapter rendered for the item with the group pack's
                // Name.
                textView.Text = GetItem(position).Name;
            }

            return textWidget;
        }

        public override long GetItemId(int position)
        {
            // Reports the row item's own ID instead of the list position, so the spinner's
            // selected item id is the domain identifier.
            return GetItem(position).ID;
        }

        // Implement members of IThemedSpinnerAdapter
        public override Resources.Theme DropDownViewTheme
        {
            get
            {
                // Theme reads and writes go straight to the helper; the adapter keeps no theme of
                // its own.
                return _dropDownHelper.DropDownViewTheme;
            }
            set
            {

                _dropDownHelper.DropDownViewTheme = value;
            }

        }
    }

    /// <summary>
    /// Spinner adapter for question packs; same layout and behaviour as the group adapter, but
    /// drop-down rows show QuestionLabel.
    /// </summary>
    internal class QuestionPackComboBoxAdapter : ArrayAdapter<QuestionPackRowItem>, IThemedSpinnerAdapter
    {
        // Need our own helper object for compatibility support
        readonly ThemedSpinnerAdapterHelper _dropDownHelper;

        public QuestionPackComboBoxAdapter(System.IntPtr handle, Android.Runtime.JniHandleOwnership transfer) : base(handle, transfer)
        {
        }

        public QuestionPackComboBoxAdapter(Context context, System.Collections.Generic.IList<QuestionPackRowItem> list)
            : base(context, Resource.Layout.abc_list_menu_item_layout, list)
        {
            // Specify the layout to use when the list of choices appears
            SetDropDownViewResource(Resource.Layout.support_simple_spinner_dropdown_item);
            _dropDownHelper = new ThemedSpinnerAdapterHelper(context);
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var textWidget = base.GetView(position, convertView, parent);

            if (textWidget is TextView textView)
            {
                // Same counter text as the group adapter, for example "1/4" for the first of four
                // question packs.
                textView.Text = $"{position + 1}/{Count}";
                textView.Gravity = GravityFlags.Center;
                textView.TextAlignment = TextAlignment.Center;
            }

            return textWidget;
        }

        public override View GetDropDownView(int position, View convertView, ViewGroup parent)
        {
            var textWidget = base.GetView(position, convertView, parent);
            var itemView = GetItem(position);
            if (textWidget is TextView textView)
            {
                // Drop-down rows show the question pack's QuestionLabel instead of a name.
                textView.Text = GetItem(position).QuestionLabel;
            }

            return textWidget;
        }

        public override long GetItemId(int position)
        {
            // The ID reported for a position is the question pack's ID.
            return GetItem(position).ID;
        }

        // Implement members of IThemedSpinnerAdapter
        public override Resources.Theme DropDownViewTheme
        {
            get
            {
                return _dropDownHelper.DropDownViewTheme;
            }
            set
            {

                _dropDownHelper.DropDownViewTheme = value;
            }

        }
    }

}
