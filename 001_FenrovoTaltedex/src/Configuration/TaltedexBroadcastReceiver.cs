/*
 * Turns each Android broadcast delivered to OnReceive into a ReceiveEvent raised with the context
 * and intent, so subscribers handle broadcasts through ordinary .NET event handlers.
 */
using System;
using System.ComponentModel;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Fenrovo.Taltedex.Configuration;

namespace Fenrovo.Taltedex.Configuration
{
    public class TaltedexBroadcastReceiver : BroadcastReceiver
    {
        EventHandlerList _events;
        /// <summary>
        /// Static key shared by every instance, while each instance stores its handlers under it in
        /// its own lazily created list.
        /// </summary>
        protected static readonly object EVENT_ON_RECEIVE = new object();

        public event EventHandler<BroadcastReceiveEventArgs> ReceiveEvent
        {
            add { Events.AddHandler(EVENT_ON_RECEIVE, value); }
            remove { Events.RemoveHandler(EVENT_ON_RECEIVE, value); }
        }

        protected EventHandlerList Events => _events ?? (_events = new EventHandlerList());

        public override void OnReceive(Context context, Intent intent)
        {
                RaiseReceive(new BroadcastReceiveEventArgs(context, intent));
        }

        protected virtual void RaiseReceive(BroadcastReceiveEventArgs args)
        {
            var eh = Events[EVENT_ON_RECEIVE] as EventHandler<BroadcastReceiveEventArgs>;
            // With no subscribers the lookup gives null and the broadcast is dropped.
            eh?.Invoke(this, args);
        }
    }
}
