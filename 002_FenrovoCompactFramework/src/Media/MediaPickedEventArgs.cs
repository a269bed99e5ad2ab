/*
 * Event data for one media pick request, matched by RequestId, carrying an error, a cancellation
 * or the picked MediaFile.
 */
using System;
using System.Threading.Tasks;

namespace Fenrovo.CompactFramework.Media
{
	internal class MediaPickedEventArgs : EventArgs
	{
		public MediaPickedEventArgs(int id, Exception error)
		{
			Guard.ArgumentNull(error, nameof(error));

			this.RequestId = id;
			this.Error = error;
		}

		public MediaPickedEventArgs(int id, bool isCanceled, MediaFile media = null)
		{
			this.RequestId = id;
			this.IsCanceled = isCanceled;

			if (!isCanceled)
				Guard.ArgumentNull(media, nameof(media));

			this.Media = media;
		}

		public int RequestId { get; private set; }
		public bool IsCanceled { get; }
		public Exception Error { get; }
		public MediaFile Media { get; }

		/// <summary>
		/// Returns a task that is already complete; cancellation takes precedence over an error and
		/// completes with null.
		/// </summary>
		public Task<MediaFile> ToTask()
		{
			var tcs = new TaskCompletionSource<MediaFile>();
			if (this.IsCanceled)
				tcs.SetResult(null);
			else if (this.Error != null)
				tcs.SetException(this.Error);
			else
				tcs.SetResult(this.Media);

			return tcs.Task;
		}
	}
}
