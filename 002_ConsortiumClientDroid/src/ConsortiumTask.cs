/*
 * Runs one activity-for-result request and routes its answer back to a subclass.
 * StartActivityForResult subscribes to the current activity's OnIntentResult before launching the
 * intent. The first result raised removes that subscription and is passed to ProcessIntentResult,
 * which subclasses override. ConsortiumIntentResultEventArgs carries the request code, result code
 * and returned intent.
 */
using System;
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Consortium.Client.Core;
using Consortium.Client.Core.Utility;

namespace Consortium.Client.Droid
{

    public class ConsortiumTask
    {
        ILogger m_logger;
        /// <summary>
        /// Gives the opportunity to start requests in serial, this lets tasks that use
        /// startActivityForResult gurantee they receive the right codes back even when
        /// two tasks are running concurrently
        /// </summary>
        public ConsortiumTask()
        {
            m_logger = TinyIoC.TinyIoCContainer.Current.Resolve<ILogger>();
        }

        protected void StartActivityForResult(Intent intent, int code)
        {
            // Only activities that implement IConsortiumStartActivityForResult can run tasks;
            // otherwise a warning is logged, nothing is launched and ProcessIntentResult is never
            // called.
            IConsortiumStartActivityForResult activity = ConsortiumApp.CurrentActivity as IConsortiumStartActivityForResult;
            if (activity != null)
            {
                // The handler is attached before launching, so it is in place when the result
                // comes back.
                activity.OnIntentResult += OnIntentResult;
                activity.StartActivityForResult(intent, code);
            }
            else
            {
                m_logger.Warn("Activity does not support tasks");
            }
        }

        void OnIntentResult(object sender, ConsortiumIntentResultEventArgs result)
        {
            IConsortiumStartActivityForResult activity = sender as IConsortiumStartActivityForResult;
            if (activity == null)
            {
                m_logger.Warn("Result returned from unsupported activity");
                return;
            }

            // The handler removes itself on the first result it sees, whatever the request code,
            // so each start produces one callback.
            activity.OnIntentResult -= OnIntentResult;
            ProcessIntentResult(result);
        }

        /// <summary>
        /// Does nothing by default; subclasses override it to read the result.
        /// </summary>
        protected virtual void ProcessIntentResult(ConsortiumIntentResultEventArgs result) { }
    }

    /// <summary>
    /// Holds the three values passed to an activity result; they are read-only after construction.
    /// </summary>
    public class ConsortiumIntentResultEventArgs : EventArgs
    {
        public ConsortiumIntentResultEventArgs(int requestCode, Result resultCode, Intent data)
        {
            Data = data;
            ResultCode = resultCode;
            RequestCode = requestCode;
        }

        public int RequestCode
        {
            get;
            private set;
        }

        public Result ResultCode
        {
            get;
            private set;
        }

        public Intent Data
        {
            get;
            private set;
        }
    }
}
