/*
 * Downloads a show report through Android's DownloadManager and presents its end as a Task.
 * DownloadShowReportFile creates a completion source and installs a completion callback on
 * DownloadBroadcast, then builds bearer-token headers and hands them to DownloadFile, which
 * enqueues the request and stores its id. The callback reacts only to that stored id, checks the
 * manager's recorded status, and resolves Completed with the file path or Failed.
 * CancelCurrentDownload removes the stored id, clears the callback and resolves Canceled. Because
 * _tsc and _currentDownloadId are overwritten on each call, only the latest download is tracked.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.App;
using Android.OS;
using Android.Content;
using Android.Net;
using Java.IO;
using File = Java.IO.File;
using Droid.Implementations;
using DorlaDex.Interfaces;
using Xamarin.Forms;
using DalviZo.Services;
using DalviZo;
using Plugin.CurrentActivity;

[assembly: Dependency(typeof(SaveFileService))]
namespace Droid.Implementations
{
	public class SaveFileService : ISaveFileService
	{
		TaskCompletionSource<DownloadFileTaskResult> _tsc;
		private long _currentDownloadId;

		public Task<DownloadFileTaskResult> DownloadShowReportFile(int showUid, string fileName, string contentType, string acceptType)
		{
			_tsc = new TaskCompletionSource<DownloadFileTaskResult>();

			// The callback is assigned before DownloadFile sets _currentDownloadId; it reads that
			// field only when a broadcast arrives, so completions for other ids are ignored.
			DownloadBroadcast.OnDownloadCompletedAction = downloadId =>
			{
				if (downloadId != _currentDownloadId) return;
				File directoryDownload = Android.App.Application.Context.GetExternalFilesDir(Environment.DirectoryDownloads);
				// Rebuilds the same destination DownloadFile requested: the app's external
				// Downloads directory plus fileName.
				string path = new File(directoryDownload, fileName).AbsolutePath;
				DownloadManager completedManager = (DownloadManager)Android.App.Application.Context.GetSystemService(Context.DownloadService);
				bool succeeded = false;
				using (var cursor = completedManager.InvokeQuery(new DownloadManager.Query().SetFilterById(_currentDownloadId)))
				{
					// Success needs a row for the id whose status column equals Successful; a null
					// cursor or missing row resolves Failed.
					succeeded = cursor != null && cursor.MoveToFirst()
						&& cursor.GetInt(cursor.GetColumnIndex(DownloadManager.ColumnStatus)) == (int)DownloadStatus.Successful;
				}
				if (!succeeded)
				{
					_tsc.SetResult(new DownloadFileTaskResult { State = DownloadFileState.Failed });
					return;
				}
				_tsc.SetResult(new DownloadFileTaskResult { State = DownloadFileState.Completed, FilePath = path });
			};

			string url = API.Instance.GetShowReportDownloadUrl(showUid);

			var headers = new Dictionary<string, string>
			{
				{ "Authorization", $"Bearer {User.Instance.JWT}" },
				{ "content-type", contentType },
				{ "Accept", acceptType }
			};

			DownloadFile(url, fileName, headers);

			return _tsc.Task;
		}

		public void CancelCurrentDownload()
		{
			DownloadManager downloadManager = (DownloadManager)CrossCurrentActivity.Current.Activity.GetSystemService(Context.DownloadService);
			downloadManager.Remove(_currentDownloadId);

			DownloadBroadcast.OnDownloadCompletedAction = null;
			_tsc.SetResult(new DownloadFileTaskResult { State = DownloadFileState.Canceled });
		}

		public void DownloadFile(string fileUrl, string fileName, Dictionary<string, string> requestHeaderKeyValues)
		{
			DownloadManager.Request request = new DownloadManager.Request(Uri.Parse(fileUrl));

			foreach (KeyValuePair<string, string> kv in requestHeaderKeyValues)
				request.AddRequestHeader(kv.Key, kv.Value);

			request.SetAllowedOverRoaming(true);
			request.SetNotificationVisibility(DownloadVisibility.VisibleNotifyCompleted);
			request.SetDestinationInExternalFilesDir(Android.App.Application.Context, Environment.DirectoryDownloads, fileName);

			DownloadManager downloadManager = (DownloadManager)CrossCurrentActivity.Current.Activity.GetSystemService(Context.DownloadService);
			// This id is what the completion callback and CancelCurrentDownload rely on.
			_currentDownloadId = downloadManager.Enqueue(request);
		}
	}
}
