/*
 * Tracks proxies for views that are waiting for a result, keyed by a request code folded from the
 * view type's hash into 0..65535. AddViewProxy records a proxy and an optional
 * TaskCompletionSource under that code, SetPendingViewResult stores a result on the proxy, and
 * CommitPendingViewResult unregisters the proxy and completes the task with that result. Both maps
 * are static, so every caller of Instance shares them. VerifyViewProxy either swaps in the proxy
 * already registered for a type or registers the given one with a presenter taken from the view
 * resolver.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Fenrovo.CompactFramework.Logging;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.Reflection;

namespace Fenrovo.CompactFramework.UI
{
	internal static class PresentationViewProxyExtensions
	{
		/// <summary>
		/// For a PresentationViewProxy the hash is its view type's, so this gives the same code as
		/// the repository's GetRequestCode(Type).
		/// </summary>
		public static int GetRequestCode(this IPresentationViewProxy viewProxy)
		{
			var result = Math.Abs(viewProxy.GetHashCode());

			if (result > UInt16.MaxValue)
				result = result & UInt16.MaxValue;

			return result;
		}
	}

	internal class PresentationViewProxyRepository
	{
		/// <summary>
		/// Guards only the creation of the singleton in Instance.
		/// </summary>
		static readonly object _lockObject = new object();
		static readonly ILog Log = LogManager.GetLogger(typeof(PresentationViewProxyRepository));

		/// <summary>
		/// Folds the hash into 16 bits: for hash -70000, Abs gives 70000, which exceeds 65535, and
		/// 70000 &amp; 65535 = 4464. Values up to 65535 are kept as they are, and distinct types
		/// that fold to one code share a single slot.
		/// </summary>
		internal int GetRequestCode(Type viewType)
		{
			var result = Math.Abs(viewType.GetHashCode());

			if (result > UInt16.MaxValue)
				result = result & UInt16.MaxValue;

			return result;
		}

		/// <summary>
		/// A value may be null when a proxy was registered without a completion source, as
		/// VerifyViewProxy does.
		/// </summary>
		static readonly Dictionary<int, TaskCompletionSource<ViewResult>> _registrations = new Dictionary<int, TaskCompletionSource<ViewResult>>();
		static readonly Dictionary<int, IPresentationViewProxy> _viewProxies = new Dictionary<int, IPresentationViewProxy>();

		public int AddViewProxy(IPresentationViewProxy viewProxy, TaskCompletionSource<ViewResult> completionSource)
		{
			var requestCode = GetRequestCode(viewProxy.ViewType);

			// The first proxy registered for a code wins; a later non-null completion source with
			// the same code replaces the earlier one.
			if (completionSource != null || !_registrations.ContainsKey(requestCode))
				_registrations[requestCode] = completionSource;

			if (!_viewProxies.ContainsKey(requestCode))
				_viewProxies.Add(requestCode, viewProxy);

			Log.Debug($"View proxy added: requestCode={requestCode} viewProxy={viewProxy}, completionSource={completionSource}");

			return requestCode;
		}

		/// <summary>
		/// Clears the code from both maps; a code that is not present is ignored.
		/// </summary>
		void RemoveViewProxy(int requestCode)
		{
			if (_registrations.ContainsKey(requestCode))
				_registrations.Remove(requestCode);

			if (_viewProxies.ContainsKey(requestCode))
				_viewProxies.Remove(requestCode);

			Log.Debug($"View proxy removed: requestCode={requestCode}");
		}

		internal void RemoveViewProxy(Type viewType)
		{
			RemoveViewProxy(GetRequestCode(viewType));
		}

		public IPresentationViewProxy GetViewProxy(Type viewType)
		{
			return GetViewProxy(GetRequestCode(viewType));
		}

		public IPresentationViewProxy GetViewProxy(int requestCode)
		{
			IPresentationViewProxy viewProxy;

			if (!_viewProxies.TryGetValue(requestCode, out viewProxy))
				return null;

			return viewProxy;
		}

		TaskCompletionSource<ViewResult> GetCompletionSource(int requestCode)
		{
			TaskCompletionSource<ViewResult> completionSource;

			if (_registrations.TryGetValue(requestCode, out completionSource))
				return completionSource;

			return null;
		}

		public void SetPendingViewResult(int requestCode, ViewResult result)
		{
			var viewProxy = GetViewProxy(requestCode);

			if (viewProxy != null)
			{
				Log.Debug($"Set pending result {result} for viewProxy {viewProxy}");

				viewProxy.Result = result;
			}
		}

		public void CommitPendingViewResult(int requestCode)
		{
			var viewProxy = GetViewProxy(requestCode);

			// Nothing is committed while the result is still None, so the proxy stays
			// registered until a real result has been set.
			if (viewProxy != null && viewProxy.Result != ViewResult.None)
			{
				// The proxy is removed before the task completes, so code resumed by TrySetResult
				// finds the code free for a new registration; TrySetResult does nothing if the
				// task has already finished.
				var tcs = GetCompletionSource(requestCode);

				RemoveViewProxy(requestCode);

				if (tcs != null)
					Log.Debug($"Commit pending result {viewProxy.Result} for viewProxy {viewProxy} on tcs {tcs}");
				else
					Log.Debug($"Cannot commit result {viewProxy.Result} for viewProxy {viewProxy} because tcs is null!");

				tcs?.TrySetResult(viewProxy.Result);
			}
		}

		public static PresentationViewProxyRepository Instance
		{
			get
			{
				if (_instance == null)
				{
					lock(_lockObject)
					{
						if (_instance == null)
						{
							_instance = new PresentationViewProxyRepository();
						}
					}
				}

				return _instance;
			}
		}

		static PresentationViewProxyRepository _instance;

		/// <summary>
		/// On return viewProxy is the proxy already registered for its type if there is one (isNew
		/// false). Otherwise it is the given proxy, registered when the resolver supplies a view
		/// (isNew true). A null proxy is left as it is.
		/// </summary>
		public void VerifyViewProxy(ref IPresentationViewProxy viewProxy, out bool isNew)
		{
			isNew = false;

			if(viewProxy == null)
				return;
			
			var current = GetViewProxy(viewProxy.ViewType);
			
			if(current != null)
			{
				viewProxy = current;
				return;
			}

			// The resolver is asked for the first interface of the proxy's runtime type that
			// derives from IPresentationView; GetView is generic, so it is called through
			// reflection.
			var viewType = viewProxy.GetType().GetImplementedInterfaces(false).FirstOrDefault(t => typeof(IPresentationView).IsAssignableFrom(t));
			
			if(viewType != null)
			{
				var source = Reflect.CallGenericMethod(PresentationViewResolver.Default, "GetView", new[] { viewType }) as IPresentationViewProxy;
		
				if (source != null)
				{
					// Only the presenter is taken from the resolved view; registering with a null
					// source means a later commit removes the entry without completing any task.
					viewProxy.Presenter = source.Presenter;
					AddViewProxy(viewProxy, null);
					isNew = true;
				}
			}
		}
	}
}
