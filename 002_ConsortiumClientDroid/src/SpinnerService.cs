/*
 * Shows indeterminate progress dialogs on the main thread and keeps each one in a dictionary keyed
 * by the SpinnerToken returned to the caller, so later Update and Dismiss calls can find it.
 * Dialog creation, dismissal and dictionary changes run inside ThreadUtility.InvokeMain actions.
 * ShowAsync waits for its action to finish before returning, while Show returns the token right
 * away.
 */
using Android.App;
using Consortium.Client.Core;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Consortium.Client.Droid
{
    [ConsortiumServiceAttribute]
    public class SpinnerService : ISpinnerService
    {
        /// <summary>
        /// The list of spinners
        /// </summary>
        private Dictionary<SpinnerToken, ProgressDialog> m_indicators;

        public SpinnerService()
        {
            m_indicators = new Dictionary<SpinnerToken, ProgressDialog>();
        }

        public SpinnerToken Show()
        {
            return Show(string.Empty);
        }

        public SpinnerToken Show(string message)
        {
            SpinnerToken token = new SpinnerToken();
            ThreadUtility.InvokeMain(() =>
            {
                // The dialog uses the current activity as its context, has an empty title and is
                // indeterminate.
                var spinner = ProgressDialog.Show(ConsortiumApp.CurrentContext, string.Empty, message, true);
                m_indicators.Add(token, spinner);
            });

            return token;
        }

        public async Task<SpinnerToken> ShowAsync(string message)
        {
            SpinnerToken token = new SpinnerToken();
            // The semaphore starts at 0, so the await completes only after the main-thread action
            // has added the dialog, and the returned token is usable for Update at once.
            using (var invokedEvent = new SemaphoreSlim(0, 1))
            {
                ThreadUtility.InvokeMain(() =>
                {
                    var spinner = ProgressDialog.Show(ConsortiumApp.CurrentContext, string.Empty, message, true);
                    m_indicators.Add(token, spinner);
                    invokedEvent.Release();
                });

                // Wait for post to main thread    
                await invokedEvent.WaitAsync();
            }

            return token;
        }

        public void Update(string message, SpinnerToken token)
        {
            // The key check runs on the calling thread; if Show's action has not added the dialog
            // yet, the update is dropped.
            if (token != null && m_indicators.ContainsKey(token))
            {
                ThreadUtility.InvokeMain(() =>
                {
                    var spinner = m_indicators[token];
                    spinner.SetMessage(message);
                });
            }
        }

        public void Dismiss(SpinnerToken token)
        {
            if (token != null)
            {
                ThreadUtility.InvokeMain(() =>
                {
                    // Checked inside the main-thread action, so a token that is dismissed twice or
                    // was never shown is ignored.
                    if (m_indicators.ContainsKey(token))
                    {
                        var spinner = m_indicators[token];
                        spinner.Dismiss();
                        spinner.Dispose();
                        m_indicators.Remove(token);

                        // Only tokens dismissed one at a time are flagged; DismissAll does not set
                        // IsDismissed.
                        token.IsDismissed = true;
                    }
                });
            }
        }

        public void DismissAll()
        {
            ThreadUtility.InvokeMain(() =>
            {
                foreach(var spinner in m_indicators.Values)
                {
                    spinner.Dismiss();
                    spinner.Dispose();
                }
                // A new dictionary replaces the old one, so the old tokens no longer find a
                // dialog.
                m_indicators = new Dictionary<SpinnerToken, ProgressDialog>();
            });
        }
    }
}
