/*
 * Implements IMobileApp for Android. Read-only properties report the package name, version code
 * and name, label, build date and Java heap usage, and the methods download and install an update
 * APK or launch other installed apps. Package details come from a fresh PackageManager lookup on
 * ConsortiumApp.Instance for each access. AppInstall creates a ProgressDialog, a cancellation
 * source and a RestClient per call, stores the first two in fields shared with the dialog's event
 * handlers, and passes a finished download to OpenAPK.
 */
using System;
using System.Text;
using System.Threading.Tasks;
using Consortium.Client.Core;
using TinyIoC;
using Java.Lang;
using Android.Content.PM;
using Android.App;
using Android.Content;
using Consortium.Client.Core.Utility;
using System.IO;

namespace Consortium.Client.Droid
{
    [ConsortiumService]
    class MobileApp : IMobileApp
    {
        PackageInfo PInfo
        {
            get
            {
                // Flags 0 requests only the basic package record, and the lookup is repeated for
                // every property read.
                return ConsortiumApp.Instance.PackageManager.GetPackageInfo(
                    ConsortiumApp.Instance.PackageName, 0);
            }
        }

        public string Id
        {
            get
            {
                return PInfo.PackageName;
            }
        }

        public string BuildVersion
        {
            get
            {
                return PInfo.VersionCode.ToString();
            }
        }

        public string Version
        {
            get
            {
                return PInfo.VersionName;
            }
        }

        public string Name
        {
            get
            {
                // A positive LabelRes means the label is a localized string resource; otherwise
                // the literal label set on the application is used.
                int stringId = PInfo.ApplicationInfo.LabelRes;
                if (stringId > 0)
                    return ConsortiumApp.Instance.Resources.GetString(stringId);
                else
                    return PInfo.ApplicationInfo.NonLocalizedLabel.ToString();

            }
        }

        public string Icon
        {
            get
            {
                return string.Empty;
            }
        }

        DateTime? m_buildDate;
        public DateTime BuildDate
        {
            get
            {
                // The build date is computed once and cached, so later reads skip the file-system
                // query.
                if (m_buildDate != null)
                    return m_buildDate.Value;

                var asm = ConsortiumApp.EntryAssembly;
                // Uses the last write time, in UTC, of the entry assembly's file as the build
                // date.
                m_buildDate = File.GetLastWriteTimeUtc(asm.Location);
                return m_buildDate.Value;
            }
        }

        public decimal? UsedMemoryInMB
        {
            get
            {
                var runtime = Java.Lang.Runtime.GetRuntime();
                // Integer division truncates at each step; for example, 50,000,000 bytes in use
                // gives 48,828 KB and then 47 MB.
                return (runtime.TotalMemory() - runtime.FreeMemory()) / 1024L / 1024L;
            }
        }

        public decimal? MaximumMemoryInMB
        {
            get
            {
                var runtime = Java.Lang.Runtime.GetRuntime();
                return runtime.MaxMemory() / 1024L / 1024L;
            }
        }

        readonly ILogger m_logger;
        System.Threading.CancellationTokenSource m_cancel;
        ProgressDialog m_dialog;

        public MobileApp (ILogger logger)
        {
            m_logger = logger;
        }

        /// <summary>
        /// Will display install objects for an app, and install said app if the user accepts.
        /// </summary>
        /// <returns><c>true</c>, if the download succeeded, <c>false</c> otherwise.</returns>
        /// <param name="url">URL of the APK.</param>
        /// <param name="appName">App name, for display purposes.</param>
        public async Task<bool> AppInstall (string url, string appName)
        {
            // The update always lands at the same file in the public Downloads folder, and an
            // older copy is deleted first.
            var apkPath = Android.OS.Environment.GetExternalStoragePublicDirectory(
                Android.OS.Environment.DirectoryDownloads) + "/fpupdate.apk";

            if (File.Exists (apkPath))
                File.Delete (apkPath);

            m_cancel = new System.Threading.CancellationTokenSource();
            var siesta = new RestClient(TinyIoCContainer.Current.Resolve<IMobileDevice>());

            m_dialog = new ProgressDialog(ConsortiumApp.CurrentContext);
            m_dialog.Indeterminate = false;
            m_dialog.SetTitle("Downloading...");
            m_dialog.SetMessage(string.Format("Please wait while {0} is downloaded.", appName));
            m_dialog.SetProgressStyle(ProgressDialogStyle.Horizontal);
            m_dialog.SetCancelable(true);
            m_dialog.SetCanceledOnTouchOutside(false);
            // The Cancel button cancels the dialog, which raises CancelEvent, which in turn
            // cancels the download token. A back-press cancel takes the same path because the
            // dialog is cancelable.
            m_dialog.SetButton("Cancel", new EventHandler<DialogClickEventArgs>((sender, e) => 
            { 
                m_dialog.Cancel(); 
            }));
            m_dialog.CancelEvent += new EventHandler((sender, e) => 
            {
                m_cancel.Cancel();
            });
            m_dialog.Show();
            /* Dowload and save the app to the sdcard */
            var download = siesta.DownloadFile(url, apkPath, m_cancel.Token, (received, total) =>
                { 
                    // Converts bytes to a whole percent; for example, 512 of 2048 bytes gives 25.
                    var progress = (int)((float)received / total * 100.0f); /* Calculate this progress, >.> */
                    m_dialog.Progress = progress;
                    m_logger.Debug("Downloading Update: {0}/{1} - {2}", received, total, progress);
                });
            bool success = true;
            try
            {
                m_logger.Debug("--- DOWNLOADING UPDATE: {0} ---", url);
                // Awaiting the task surfaces cancellation and failures here, either as an
                // unsuccessful reply or as an exception.
                var reply = await download;
                success = reply.Success;
                if (!success)
                {
                    if (reply.IsCancelled)
                        m_logger.Debug("--- UPDATE CANCELLED ---");
                    else
                        m_logger.Debug("--- UPDATE FAILED ---");
                }
            }
            catch (AggregateException ae)
            {
                success = false;
                // Every inner exception is marked handled, so nothing is rethrown and the method
                // returns false.
                ae.Handle(e => 
                {
                    if (e is OperationCanceledException)
                    { 
                        m_logger.Debug("--- UPDATE CANCELLED ---");
                        return true;
                    }
                    return true;
                });
            }
            catch (System.Exception e)
            {
                m_logger.Debug("--- UPDATE ERROR ---");
                m_logger.Debug(e.Message);
                success = false;
            }
            finally
            {
                // Runs on every path, so the dialog, token source and client are released before
                // any install starts.
                m_dialog.Dismiss();
                (m_dialog as IDisposable).Dispose();
                m_cancel.Dispose();
                siesta.Dispose();
            }

            // Only a successful download opens the installer. The returned value reflects the
            // download, not whether OpenAPK managed to start it.
            if (success)
                OpenAPK(apkPath);

            return success;
        }

        /// <summary>
        /// Launch an app with the specified package id.
        /// </summary>
        /// <returns><c>true</c>, if intent was appclicable, <c>false</c> otherwise.</returns>
        /// <param name="uri">Package ID URI.</param>
        public bool AppLaunch(string uri)
        {
            var launchIntent = ConsortiumApp.Instance.PackageManager.GetLaunchIntentForPackage(uri);
            // The package manager returns null when the package has no launchable activity, and
            // that case is reported as false without starting anything.
            if (launchIntent == null)
            {
                return false;
            }
            ConsortiumApp.CurrentActivity.StartActivity(launchIntent);
            return true;
        }

        /// <summary>
        /// Check if an app can launch with the specified package id.
        /// </summary>
        /// <returns><c>true</c>, if can launch, <c>false</c> otherwise.</returns>
        /// <param name="uri">Package ID URI.</param>
        public bool AppCanLaunch(string uri)
        {
            var launchIntent = ConsortiumApp.Instance.PackageManager.GetLaunchIntentForPackage(uri);
            return launchIntent != null;
        }

        private bool OpenAPK(string filePath)
        {
            m_logger.Info("--- UPDATE SUCCESSFUL ---");
            try
            {
                var filePathUri = Android.Net.Uri.FromFile(new Java.IO.File(filePath));
                // Viewing the file with the package-archive MIME type asks the system to open the
                // APK for installation, and NewTask starts that activity in its own task.
                var intent = new Intent(Intent.ActionView);
                intent.SetDataAndType(filePathUri, "application/vnd.android.package-archive");
                intent.AddFlags(ActivityFlags.NewTask);
                // With no current activity nothing is started, yet the method still returns true.
                if (ConsortiumApp.CurrentActivity != null)
                    ConsortiumApp.CurrentActivity.StartActivity(intent);
            }
            catch (System.Exception e)
            {
                m_logger.Error(e, "Unable to start update intent");
                return false;
            }
            return true;
        }
    }
}
