/*
 * Forwards each logging call to one ILogger, resolved from the TinyIoC container the first time
 * Logger is read and kept in a static field from then on. An ILogger must therefore be registered
 * before the first log call, and a later registration is not picked up.
 */
using System;
using Consortium.Client.Core.Utility;

namespace Consortium.Client.Core
{
    public static class LogUtility
    {
        static ILogger m_logger;

        public static ILogger Logger
        {
            get
            {
                if (m_logger == null)
                    m_logger = TinyIoC.TinyIoCContainer.Current.Resolve<ILogger>();
                return m_logger;
            }
        }

        public static void Info(string message)
        {
            Logger.Info(message);
        }

        public static void Info(string message, params object[] args)
        {
            Logger.Info(message, args);
        }

        public static void Debug(string message)
        {
            Logger.Debug(message);
        }

        public static void Debug(string message, params object[] args)
        {
            Logger.Debug(message, args);
        }

        public static void Warn(string message)
        {
            Logger.Warn(message);
        }

        public static void Warn(string message, params object[] args)
        {
            Logger.Warn(message, args);
        }

        public static void Error(string message)
        {
            Logger.Error(message);
        }

        public static void Error(string message, params object[] args)
        {
            Logger.Error(message, args);
        }

        /// <summary>
        /// Hands the exception object itself to the logger rather than a message string.
        /// </summary>
        public static void Error(Exception exception)
        {
            Logger.Error(exception);
        }
    }
}
