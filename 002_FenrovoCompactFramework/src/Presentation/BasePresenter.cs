/*
 * Holds a presenter's view through a weak reference, so the presenter never keeps the view alive,
 * and raises ViewChanged when the stored view changes. Dispose only runs the virtual OnDispose
 * hook, with true, for subclasses to release their resources.
 */
using System;
using Fenrovo.CompactFramework.Logging;

namespace Fenrovo.CompactFramework.Presentation
{
	public abstract class BasePresenter<V> : IPresenter, IDisposable where V : class, IView
	{
		private WeakReference<V> _viewRef;

		public event EventHandler ViewChanged;

		protected ILog Log => LogManager.GetLogger(GetType());

		#region IPresenter

		IView IPresenter.View 
		{ 
			get => View;
			// A view that is not a V arrives as null, so the setter treats it like clearing the
			// view.
			set => View = value as V;
		}

		#endregion

		public V View
		{
			get
			{
				if (_viewRef != null)
				{
					if (_viewRef.TryGetTarget(out V view))
					{
						return view;
					}
				}
				return null;
			}
			set
			{
				if (_viewRef != null)
				{
					if (_viewRef.TryGetTarget(out V currentView))
					{
						if (!object.Equals(currentView, value))
						{
							_viewRef.SetTarget(value);
							OnViewChanged();
						}
					}
					else
					{
						// The old view was collected, so any value, null included, counts as a
						// change.
						_viewRef.SetTarget(value);
						OnViewChanged();
					}
				}
				else if (value != null)
				{
					_viewRef = new WeakReference<V>(value);
					OnViewChanged();
				}
			}
		}

		protected virtual void OnViewChanged()
		{
			Log.Info($"OnViewChanged: currentView={View?.GetType().Name ?? "null"}");

			ViewChanged?.Invoke(this, EventArgs.Empty);
		}

		public void Dispose()
		{
			OnDispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void OnDispose(bool disposing)
		{
		}
	}
}
