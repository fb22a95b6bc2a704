/*
 * Implements ILogger by passing each call straight to one NLog logger named Consortium. Because
 * every instance shares that name, NLog rules for Consortium control all of the framework's
 * output.
 */
namespace Consortium.Client.Core.Utility
{
    using System;

    /// <summary>
    /// The framework's ILogger over NLog; its targets and levels come from the NLog configuration
    /// (NLog.config, loaded by the app at start).
    /// </summary>
    [ConsortiumService]
    public class NLogLogger : ILogger
    {
        readonly NLog.Logger m_logger;

        public NLogLogger()
        {
            m_logger = NLog.LogManager.GetLogger("Consortium");
        }

        public void Trace(string message)
        {
            m_logger.Trace(message);
        }

        /// <summary>
        /// The format string and its arguments go to NLog unformatted, so NLog does the formatting.
        /// </summary>
        public void Trace(string format, params object[] args)
        {
            m_logger.Trace(format, args);
        }

        public void Debug(string message)
        {
            m_logger.Debug(message);
        }

        public void Debug(string format, params object[] args)
        {
            m_logger.Debug(format, args);
        }

        public void Info(string message)
        {
            m_logger.Info(message);
        }

        public void Info(string format, params object[] args)
        {
            m_logger.Info(format, args);
        }

        public void Warn(string message)
        {
            m_logger.Warn(message);
        }

        public void Warn(string format, params object[] args)
        {
            m_logger.Warn(format, args);
        }

        public void Error(string message)
        {
            m_logger.Error(message);
        }

        public void Error(string format, params object[] args)
        {
            m_logger.Error(format, args);
        }

        /// <summary>
        /// With no message given, the exception's own message is logged as the text, together with
        /// the exception.
        /// </summary>
        public void Error(Exception exception)
        {
            m_logger.Error(exception, exception.Message);
        }

        public void Error(Exception exception, string message)
        {
            m_logger.Error(exception, message);
        }
    }
}
