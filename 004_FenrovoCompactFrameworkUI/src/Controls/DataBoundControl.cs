using System;

using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace Fenrovo.CompactFramework.UI.Controls
{
    /// <summary>
    /// Base of the controls that show a data source: it inflates the control's layout (LayoutId)
    /// into itself, lets the subclass look up its widgets in OnInitialize, and keeps the data
    /// source that SetDataBinding receives.
    /// </summary>
    public abstract class DataBoundControl : FrameLayout, IDataBoundControl
    {
        private object _dataSource;
        private int _initializationLevel;

        protected DataBoundControl(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        protected DataBoundControl(Context context)
            : this(context, null)
        {
        }

        protected DataBoundControl(Context context, IAttributeSet attrs)
            : this(context, attrs, 0)
        {
        }

        protected DataBoundControl(Context context, IAttributeSet attrs, int defStyle)
            : base(context, attrs, defStyle)
        {
            if (LayoutId > 0)
                LayoutInflater.From(context).Inflate(LayoutId, this, true);
            OnInitialize(attrs, defStyle);
        }

        protected Logging.ILog Log => Logging.LogManager.GetLogger(GetType());

        /// <summary>
        /// The layout inflated as the control's content; 0 inflates nothing.
        /// </summary>
        protected virtual int LayoutId => 0;

        protected virtual void OnInitialize(IAttributeSet attrs, int defStyle)
        {
        }

        public void BeginInit()
        {
            _initializationLevel++;
        }

        public void EndInit()
        {
            if (_initializationLevel > 0)
                _initializationLevel--;
        }

        public bool IsInitializing => _initializationLevel > 0;

        #region IDataBoundControl Members

        public object DataSource
        {
            get { return _dataSource; }
            set { SetDataBinding(value); }
        }

        public bool IsBindingInProgress { get; protected set; }

        public virtual void SetDataBinding(object dataSource)
        {
            _dataSource = dataSource;
        }

        public virtual void Rebind()
        {
            SetDataBinding(_dataSource);
        }

        #endregion
    }
}
