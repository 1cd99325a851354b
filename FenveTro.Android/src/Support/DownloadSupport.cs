/*
 * Provides static helpers for getting content onto the device and checking the network. One path
 * streams a URL into a uniquely named file with byte-level progress; another hands URLs to the
 * system DownloadManager and records the returned ids so they can all be cancelled together. Other
 * helpers read a remote file's size from its headers, delete downloaded files while keeping those
 * ending in "sql", and save a PDF into the public Downloads folder. The DownloadManager path
 * shares state across calls through the static DownloadIds list.
 */
using Android.Content;
using Android.Net;
using Android.OS;
using Android.Provider;
using Android.Widget;
using Android.Webkit;
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Android.App;
using FenveTro.MVVM;
using FenveTro.MVVM.Models;
using System.Net.Http;
using System.Threading.Tasks;
using System.Net;
using FenveTro.MVVM.Services;
using System.Threading;
using System.IO;
using Trace = Android.Util.Trace;
using Plugin.CurrentActivity;
using Path = System.IO.Path;
using Console = System.Console;

namespace FenveTro.Android.Support
{
    public static class DownloadSupport
    {
        public const int BufferSize = 4096;
        /// <summary>
        /// Ids returned by Download, created lazily on first use and read by CancelAllDownloads; no
        /// shown code removes ids after a download ends or is cancelled.
        /// </summary>
        public static List<long> DownloadIds { get; set; }

        /// <summary>
        /// Writes to a new file named with a GUID plus the URL path's extension, so repeated
        /// downloads never overwrite each other. A failed or cancelled download throws to the caller.
        /// </summary>
        public static async Task<string> DownloadContent(string directoryName, IProgress<DownloadBytesProgress> progressReporter, string url, CancellationToken token)
        {
            var fileGuid = Guid.NewGuid();
            // The extension comes from the URL path only, so a query string is ignored: a path of
            // "/a/video.mp4" yields ".mp4", and a path without one yields an empty extension.
            var extension = Path.GetExtension(new System.Uri(url).AbsolutePath);
            var filename = Path.Combine(directoryName, fileGuid + extension);

            long totalBytes = 0;
            long receivedBytes = 0;
            try
            {
                using (var servicesClient = new ServicesClient(null))
                {
                    // ResponseHeadersRead returns once headers arrive, so the body is streamed
                    // through the 4096-byte buffer instead of being held in memory.
                    using (var response = await servicesClient.Client.GetAsync(url, HttpCompletionOption.ResponseHeadersRead, token))
                    {
                        response.EnsureSuccessStatusCode();
                        // A missing Content-Length gives a total of 0, so progress then reports
                        // received bytes against zero.
                        totalBytes = response.Content.Headers.ContentLength ?? 0;
                        byte[] buffer = new byte[BufferSize];
                        await using (var contentStream = await response.Content.ReadAsStreamAsync(token))
                        await using (var fileStream = new FileStream(filename, FileMode.Create, FileAccess.Write, FileShare.None, buffer.Length, true))
                        {
                            int bytesRead;
                            while ((bytesRead = await contentStream.ReadAsync(buffer, 0, buffer.Length, token)) > 0)
                            {
                                await fileStream.WriteAsync(buffer, 0, bytesRead, token);
                                receivedBytes += bytesRead;
                                // Byte counts are cast to int, so sizes above int.MaxValue wrap to
                                // negative values in the reported progress.
                                progressReporter?.Report(new DownloadBytesProgress(url, (int)receivedBytes, (int)totalBytes));
                            }

                            await fileStream.FlushAsync(token);
                        }
                    }
                }

            }
            catch (Exception)
            {
                throw;
            }
            return filename;
        }

        /// <summary>
        /// Deletes only top-level files in the downloaded-content folder; any file whose name ends
        /// in "sql" is kept, by a plain suffix match.
        /// </summary>
        public static void DeleteAllFiles()
        {
            var files = Directory.GetFiles(SessionContext.DownloadedContentBasePath);
            foreach (var file in files)
            {
                if (!file.EndsWith("sql"))
                {
                    File.Delete(file);
                }

            }
        }

        /// <summary>
        /// From Android M the active network's transports are checked (cellular, Wi-Fi or
        /// Ethernet); with no active network the capabilities are null and the result is false.
        /// Older versions use the connection flag on the active network info.
        /// </summary>
        public static bool IsNetworkAvailable(Context context)
        {
            var cm = (ConnectivityManager)context.GetSystemService(Context.ConnectivityService);
            bool isNetworkEnabled = false;
            if (Build.VERSION.SdkInt >= BuildVersionCodes.M)
            {
                var networkCapabilities = cm.GetNetworkCapabilities(cm.ActiveNetwork);
                isNetworkEnabled = networkCapabilities is not null && (networkCapabilities.HasTransport(TransportType.Cellular) || networkCapabilities.HasTransport(TransportType.Wifi) || networkCapabilities.HasTransport(TransportType.Ethernet));
            }

            else
            {
                var activeNetwork = cm.ActiveNetworkInfo;
                isNetworkEnabled = activeNetwork is not null && activeNetwork.IsConnected;
            }
            return isNetworkEnabled;

        }

        /// <summary>
        /// Asks for headers with HEAD and falls back to GET if HEAD is refused. Every failure,
        /// including a missing or non-numeric Content-Length, returns 0, because the exception
        /// thrown below is caught by the same handler.
        /// </summary>
        public async static Task<long>CreateRemoteFileSizeTask(string urlToDownload)
        {
            using (var servicesClient = new ServicesClient(null))
            {
                try
                {
                    var request = new HttpRequestMessage(HttpMethod.Head, urlToDownload);
                    var response = await servicesClient.Client.SendAsync(request, HttpCompletionOption.ResponseHeadersRead);

                    if (!response.IsSuccessStatusCode)
                    {
                        request = new HttpRequestMessage(HttpMethod.Get, urlToDownload);
                        response = await servicesClient.Client.SendAsync(request, HttpCompletionOption.ResponseHeadersRead);
                    }
                    string contentLengthHeader = response.Content.Headers.TryGetValues("Content-Length", out IEnumerable<string> values)
                        ? values?.FirstOrDefault()
                        : null;
                    if (long.TryParse(contentLengthHeader, out long fileSize))
                    {
                        return fileSize;
                    }
                    throw new Exception("Content-Length header is missing or invalid.");
                }
                catch (Exception e)
                {
                    Console.WriteLine("Exception: " + e.Message);
                    return 0;
                }
            }
        }

        public static DownloadManager GetDownloadManager(Context context) => (DownloadManager)context?.GetSystemService(Context.DownloadService);

        /// <summary>
        /// Queues a system download into the app's external Downloads directory under a GUID plus
        /// the URL path's extension, and records the id for later cancellation. Silent downloads
        /// hide the system notification.
        /// </summary>
        public static long Download(Context context, string url, string notificationDescription, bool downloadSilently)
        {
            if (DownloadIds == null) DownloadIds = new();
            var dm = GetDownloadManager(context);
            var fileGuid = Guid.NewGuid();
            var uri = global::Android.Net.Uri.Parse(url);
            FileInfo fileInfo = new FileInfo(uri.Path);
            var extension = fileInfo.Extension;
            var filename = fileGuid + extension;
            var request = new DownloadManager.Request(global::Android.Net.Uri.Parse(url))
                .SetTitle(context.Resources.GetString(Resource.String.app_name)) // Title for notification.
                .SetDescription(notificationDescription)
                .SetNotificationVisibility(downloadSilently ? DownloadVisibility.Hidden : DownloadVisibility.Visible)
                .SetDestinationInExternalFilesDir(context, global::Android.OS.Environment.DirectoryDownloads, filename);
            var downloadId = dm.Enqueue(request);
            DownloadIds.Add(downloadId);
            return downloadId;
        }

        public static void CancelAllDownloads(Activity activity)
        {
            if (DownloadIds == null || DownloadIds.Count <= 0) return;
            // Remove returns how many downloads were removed; if no DownloadManager is available
            // the result is null, the comparison is false and no toast is shown.
            var downloadsCancelled = GetDownloadManager(activity)?.Remove(DownloadIds?.ToArray());
            if (downloadsCancelled > 0)
            {
                activity.RunOnUiThread(() => Toast.MakeText(activity, "Your download canceled.", ToastLength.Long).Show());
            }
        }

        public static bool SavePdfToDownloadsFolder(Context context, string filename, byte[] pdfContent)
        {
            try
            { 
                // From Android Q the file is inserted through MediaStore into Downloads with a
                // ".pdf" display name, so no direct storage path is needed.
                if (Build.VERSION.SdkInt >= BuildVersionCodes.Q)
                {
                    var contentResolver = context.ContentResolver;

                        var contentValues = new ContentValues();
                        contentValues.Put(MediaStore.IMediaColumns.DisplayName, filename + ".pdf");
                        contentValues.Put(MediaStore.IMediaColumns.MimeType, "application/pdf");
                        contentValues.Put(MediaStore.IMediaColumns.RelativePath, global::Android.OS.Environment.DirectoryDownloads);

                        var uri = contentResolver.Insert(global::Android.Provider.MediaStore.Downloads.ExternalContentUri, contentValues);
                        Stream outputStream = contentResolver.OpenOutputStream(uri);

                        // Write the PDF content to the output stream
                        outputStream.Write(pdfContent);
                        outputStream.Flush();
                        outputStream.Close();
                    return true;
                }
                else
                {
                    // Before Q the file is written straight to the public Downloads path, and an
                    // existing file with the same name is deleted first so it gets replaced.
                    var downloadsFolder = Path.Combine(global::Android.OS.Environment.ExternalStorageDirectory.AbsolutePath, global::Android.OS.Environment.DirectoryDownloads);
                    var file = Path.Combine(downloadsFolder, filename + ".pdf");
                    if (System.IO.File.Exists(file))
                        System.IO.File.Delete(file);
                    System.IO.File.WriteAllBytes(file, pdfContent);
                }
                return true;
            }
            catch (Exception)
            {
                // Any failure on either path, including a null URI or stream, is reported only as
                // false.
                return false;
            }
        }

    }
}
