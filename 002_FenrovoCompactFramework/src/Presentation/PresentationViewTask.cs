/*
 * Base for an asynchronous step that acts on a presentation view and reports its outcome as a bool
 * from ExecuteAsync. The view is held only through a weak reference, so a task does not keep its
 * view alive, and View returns null once the view has been collected. GetView fetches other views
 * from the shared resolver.
 */
using System;
using System.Threading.Tasks;

namespace Fenrovo.CompactFramework.Presentation
{
    /// <summary>
    /// Base class for presentation tasks.
    /// </summary>
    public abstract class PresentationViewTask
    {
        private readonly WeakReference<IPresentationView> _viewRef;

        public abstract Task<bool> ExecuteAsync();

        protected PresentationViewTask(IPresentationView view)
        {
            _viewRef = new WeakReference<IPresentationView>(view);
        }

        protected IPresentationView View
        {
            get
            {
                if (this._viewRef != null && this._viewRef.TryGetTarget(out IPresentationView target))
                    return target;
                return null;
            }
            // Replaces the target when the old view has been collected or differs from value;
            // assigning the same view again leaves the reference untouched.
            set
            {
                if (this._viewRef != null)
                {
                    if (this._viewRef.TryGetTarget(out IPresentationView target))
                    {
                        if (!object.Equals(target, value))
                        {
                            _viewRef.SetTarget(value);
                        }
                    }
                    else
                    {
                        _viewRef.SetTarget(value);
                    }
                }

            }
        }

        protected TView GetView<TView>() where TView : IPresentationView
        {
            return PresentationViewResolver.Default.GetView<TView>();
        }
    }
}
