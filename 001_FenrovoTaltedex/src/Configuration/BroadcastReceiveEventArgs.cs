/*
 * Immutable event data that holds the context and intent of one received broadcast. The Bluetooth
 * settings fragment reads the intent's action and extras from it to decide whether to reload its
 * list.
 */
#region Using directives

using System;
using Android.Content;

#endregion // Using directives

namespace Fenrovo.Taltedex.Configuration {
#region BroadcastReceiveEventArgs class

public class BroadcastReceiveEventArgs : EventArgs {
	#region Constructors

	public BroadcastReceiveEventArgs(Context context, Intent intent) {
		_context = context;
		_intent = intent;
	}

	#endregion // Constructors

	#region Properties

	public Context Context {
		get {
			return _context;
		}
	}

	public Intent Intent {
		get {
			return _intent;
		}
	}

	#endregion // Properties

	#region Private fields

	private readonly Context _context;
	private readonly Intent _intent;

	#endregion // Private fields
}

#endregion // BroadcastReceiveEventArgs class
} // Fenrovo.Taltedex.Configuration
