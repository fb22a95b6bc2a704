/*
 * Controls process-wide certificate validation. Turning IgnoreSSLErrors on registers a callback
 * with ServicePointManager that accepts every server certificate, and turning it off removes that
 * callback again.
 */
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Net.Security;

namespace Consortium.Client.iOS
{
    public static class HttpUtility
    {
        private static bool m_ignoreSSLErrors;


        public static bool IgnoreSSLErrors
        {
            get { return m_ignoreSSLErrors; }
            set
            {
                // Only a real change touches the callback list, so setting the same value twice
                // never registers the handler twice.
                if (value != m_ignoreSSLErrors)
                {
                    if (m_ignoreSSLErrors)
                    {
                        ServicePointManager.ServerCertificateValidationCallback -= OnCertificateValidation;
                    }
                    else
                    {
                        ServicePointManager.ServerCertificateValidationCallback += OnCertificateValidation;
                    }
                    m_ignoreSSLErrors = value;
                }
            }
        }

        /// <summary>
        /// Returns true whatever the policy errors are.
        /// </summary>
        private static bool OnCertificateValidation(object sender, X509Certificate cert, X509Chain chain, SslPolicyErrors sslPolicyErrors)
        {
            return true;
        }
    }
}
