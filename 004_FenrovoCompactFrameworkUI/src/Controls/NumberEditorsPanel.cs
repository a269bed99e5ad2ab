/*
 * Builds a panel of numeric editors laid out as aligned columns across three table rows: captions
 * on top, the editors in the middle and info text below. The constructor inflates the layout and
 * keeps references to the three rows. Setting EditorsCount fills them with one caption, editor and
 * info view per column, all with equal weight. Callers then reach the cells by column index, or by
 * an editor tag that is converted to the requested type before comparing. ColumnsCount must be set
 * before EditorsCount to take effect, while the margin properties also reshape columns that
 * already exist.
 */
using System;
using Android.Content;
using Android.Support.V4.Widget;
using Android.Util;
using Android.Views;
using Android.Widget;
using Fenrovo.CompactFramework.Utils;

namespace Fenrovo.CompactFramework.UI.Controls
{
    /// <summary>
    /// Keeps the three rows in step, so column i of each row belongs to the same editor.
    /// </summary>
    public class NumberEditorsPanel : TableLayout
    {
        private TableRow _rowCaptions;
        private TableRow _rowEditors;
        private TableRow _rowInfo;

        /// <summary>
        /// Zero means no editors have been created yet; it gates both the EditorsCount setter and
        /// the margin updates.
        /// </summary>
        private int _editorsCount;
        private int _editorRightMargin;
        /// <summary>
        /// Defaults to false, so the last column gets no right margin unless this is set.
        /// </summary>
        private bool _lastEditorHasRightMargin;

        protected NumberEditorsPanel(IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public NumberEditorsPanel(Context context)
            : this(context, null)
        {
        }

        public NumberEditorsPanel(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
            var inflater = (LayoutInflater)Context.GetSystemService(Context.LayoutInflaterService);
            // Inflating with this as root attaches the layout's views to the panel, which is why
            // FindViewById on the panel finds the rows next.
            inflater.Inflate(Resource.Layout.NumberEditorsPanel, this);

            _editorRightMargin = UIHelper.SpacingDefault;

            _rowCaptions = FindViewById<TableRow>(Resource.Id.panel_captions_row);
            _rowEditors = FindViewById<TableRow>(Resource.Id.panel_editors_row);
            _rowInfo = FindViewById<TableRow>(Resource.Id.panel_info_row);
        }

        protected override void Dispose(bool disposing)
        {
            // Child views and their layout params are only disposed on the explicit dispose path;
            // a finalizer call goes straight to the base.
            if (disposing)
            {
                DestroyTableRow(ref _rowCaptions);
                DestroyTableRow(ref _rowEditors);
                DestroyTableRow(ref _rowInfo);
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Read only by CreateEditors. For example, ColumnsCount 4 with EditorsCount 3 gives a
        /// weight sum of 4, so each editor takes a quarter of the width and one quarter stays
        /// empty.
        /// </summary>
        public int ColumnsCount { get; set; }

        public int EditorsCount
        {
            get => _editorsCount;
            set
            {
                // Only the first nonzero assignment builds the editors; later assignments are
                // ignored. Assigning 0 changes nothing.
                if (_editorsCount == 0)
                {
                    _editorsCount = value;
                    CreateEditors();
                }
            }
        }

        public bool LastEditorHasRightMargin
        {
            get => _lastEditorHasRightMargin;
            set
            {
                if (_lastEditorHasRightMargin != value)
                {
                    _lastEditorHasRightMargin = value;
                    // Before creation the stored value is simply picked up by CreateEditors.
                    if (_editorsCount > 0)
                        UpdateLastEditorRightMargin();
                }
            }
        }
        
        public int EditorRightMargin
        {
            get => _editorRightMargin;
            set
            {
                if (_editorRightMargin != value)
                {
                    _editorRightMargin = value;
                    if (_editorsCount > 0)
                        UpdateEditorsRightMargin();
                }
            }
        }

        /// <summary>
        /// Returns null when the index has no child or the child is not a NumberEditText.
        /// </summary>
        public NumberEditText GetEditor(int index) => _rowEditors.GetChildAt(index) as NumberEditText;

        public NumberEditText GetEditorByTag<T>(T tag)
        {
            for (var i = 0; i < _rowEditors.ChildCount; i++)
            {
                var editor = GetEditor(i);
                // The editor's Tag is converted to T before the comparison, and the first matching
                // editor wins.
                if (editor != null && Equals(TypeHelper.ConvertValue(editor.Tag, typeof(T)), tag))
                    return editor;
            }

            return null;
        }

        public TextView GetEditorCaption(int index) => _rowCaptions.GetChildAt(index) as TextView;

        public TextView GetEditorCaptionByTag<T>(T tag)
        {
            var editor = GetEditorByTag(tag);
            if (editor != null)
            {
                // The editor's position in its row is also its column index in the caption and
                // info rows, because CreateEditors adds the views to all three rows in the same
                // order.
                var index = _rowEditors.IndexOfChild(editor);
                return GetEditorCaption(index);
            }

            return null;
        }

        public void SetEditorCaption(int index, string caption)
        {
            var captionView = GetEditorCaption(index);
            if (captionView != null)
                captionView.Text = caption;
        }

        public TextView GetEditorInfo(int index) => _rowInfo.GetChildAt(index) as TextView;

        public TextView GetEditorInfoByTag<T>(T tag)
        {
            var editor = GetEditorByTag(tag);
            if (editor != null)
            {
                var index = _rowEditors.IndexOfChild(editor);
                return GetEditorInfo(index);
            }

            return null;
        }

        /// <summary>
        /// Changes all three cells of the column together, so the rows stay aligned.
        /// </summary>
        public void SetEditorVisible(int index, bool visible, bool goneWhenInvisible)
        {
            GetEditor(index).SetVisible(visible, goneWhenInvisible);
            GetEditorCaption(index).SetVisible(visible, goneWhenInvisible);
            GetEditorInfo(index).SetVisible(visible, goneWhenInvisible);
        }

        public void SetEditorsInfoVisible(bool visible)
        {
            _rowInfo.SetVisible(visible);
        }

        public void SetEditorsCaptionVisible(bool visible)
        {
            _rowCaptions.SetVisible(visible);
        }

        /// <summary>
        /// Shows the info row only if at least one info view has non-empty text. Call this after
        /// changing info texts.
        /// </summary>
        public void UpdateEditorsInfoVisibility()
        {
            var visible = false;

            for (var i = 0; i < _rowInfo.ChildCount; i++)
            {
                var info = GetEditorInfo(i);
                if (info != null && !string.IsNullOrEmpty(info.Text))
                {
                    visible = true;
                    break;
                }
            }
            
            SetEditorsInfoVisible(visible);
        }

        /// <summary>
        /// Clears focus from any editor that holds it.
        /// </summary>
        public void EndEditing()
        {
            for (var i = 0; i < _rowEditors.ChildCount; i++)
            {
                var editor = GetEditor(i);
                if (editor != null && editor.IsFocused)
                    editor.ClearFocus();
            }
        }

        private void CreateEditors()
        {
            // Taking the maximum keeps the weight sum at least equal to the number of columns, so
            // the weight-1 columns always fit.
            var columnsCount = Math.Max(ColumnsCount, _editorsCount);
            var weight = _rowCaptions.WeightSum = _rowEditors.WeightSum = _rowInfo.WeightSum = columnsCount;

            for (var i = 0; i < _editorsCount; i++)
            {
                // With 3 editors, a margin of 8 and LastEditorHasRightMargin false, the margins
                // are 8, 8 and 0.
                var rightMargin = i == _editorsCount - 1 && !LastEditorHasRightMargin ? 0 : EditorRightMargin;

                var caption = new TextView(Context);
                TextViewCompat.SetTextAppearance(caption, Resource.Style.Fenrovo_TextAppearance_ListRowText2);
                // A width of 0 with weight 1 lets the row's weight sum decide the width of each
                // column.
                _rowCaptions.AddView(caption, new TableRow.LayoutParams(0, ViewGroup.LayoutParams.WrapContent, 1.0f) { RightMargin = rightMargin });

                // The ContextThemeWrapper applies the NumberEditText style as the editor's theme.
                var editor = new NumberEditText(new global::Android.Views.ContextThemeWrapper(Context, Resource.Style.NumberEditText), null, 0);
                editor.SetMaxLines(1);
                _rowEditors.AddView(editor, new TableRow.LayoutParams(0, ViewGroup.LayoutParams.WrapContent, 1.0f) { RightMargin = rightMargin });

                var info = new TextView(Context);
                TextViewCompat.SetTextAppearance(info, Resource.Style.Fenrovo_TextAppearance_ListRowText2);
                _rowInfo.AddView(info, new TableRow.LayoutParams(0, ViewGroup.LayoutParams.WrapContent, 1.0f)  { RightMargin = rightMargin });
            }
        }
        
        private static void DestroyTableRow(ref TableRow tableRow)
        {
            // Disposes each child's layout params and then the child itself.
            for (var i = 0; i < tableRow.ChildCount; i++)
            {
                var childView = tableRow.GetChildAt(i);
                if (childView != null)
                {
                    var tableRowLayoutParams = (TableRow.LayoutParams)childView.LayoutParameters;
                    DisposeHelper.DisposeAndNullify(ref tableRowLayoutParams);
                    DisposeHelper.DisposeAndNullify(ref childView);
                }
            }
            
            // Detaches the children before the row is disposed, and the ref parameter also clears
            // the panel's field.
            tableRow.RemoveAllViews();
            DisposeHelper.DisposeAndNullify(ref tableRow);
        }

        private void UpdateLastEditorRightMargin()
        {
            // Only the last column is touched, because this property affects only that column.
            var rightMargin = _lastEditorHasRightMargin ? EditorRightMargin : 0;

            var editor = GetEditor(_editorsCount - 1);
            if (editor != null)
                ((TableRow.LayoutParams)editor.LayoutParameters).RightMargin = rightMargin;

            var caption = GetEditorCaption(_editorsCount - 1);
            if (caption != null)
                ((TableRow.LayoutParams)caption.LayoutParameters).RightMargin = rightMargin;

            var info = GetEditorInfo(_editorsCount - 1);
            if (info != null)
                ((TableRow.LayoutParams)info.LayoutParameters).RightMargin = rightMargin;
        }

        /// <summary>
        /// Recomputes every column with the same rule that CreateEditors used, so a margin change
        /// applies evenly to existing columns.
        /// </summary>
        private void UpdateEditorsRightMargin()
        {
            for (var i = 0; i < _editorsCount; i++)
            {
                var rightMargin = i == _editorsCount - 1 && !LastEditorHasRightMargin ? 0 : EditorRightMargin;

                var editor = GetEditor(i);
                if (editor != null)
                    ((TableRow.LayoutParams)editor.LayoutParameters).RightMargin = rightMargin;

                var caption = GetEditorCaption(i);
                if (caption != null)
                    ((TableRow.LayoutParams)caption.LayoutParameters).RightMargin = rightMargin;


                var info = GetEditorInfo(i);
                if (info != null)
                    ((TableRow.LayoutParams)info.LayoutParameters).RightMargin = rightMargin;
            }
        }
    }
}
