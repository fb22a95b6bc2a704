/*
 * Siesta's static Log passes each call to one replaceable ISiestaLogger, which starts as
 * SiestaNullLogger, so logging before SetLogger does nothing. Debug, Warn and Error choose the
 * level and go through Write, which picks the logger overload by whether any arguments came.
 */
using System;

namespace Siesta
{
    /// <summary>
    /// Log levels
    /// </summary>
    public enum SiestaLogLevel
    {
        /// <summary>
        /// Members are in alphabetical order, so their numeric values do not rank severity: Trace
        /// is 4, above Error at 1.
        /// </summary>
        Debug,
        Error,
        Fatal,
        Info,
        Trace,
        Warn
    }

    /// <summary>
    /// Logger the client writes to
    /// </summary>
    public interface ISiestaLogger
    {
        void Log(SiestaLogLevel level, Exception exception);
        void Log(SiestaLogLevel level, string message);
        void Log(SiestaLogLevel level, Exception exception, string message);
        void Log(SiestaLogLevel level, string format, params object[] args);
    }

    /// <summary>
    /// Logger that drops everything
    /// </summary>
    public class SiestaNullLogger : ISiestaLogger
    {
        public void Log(SiestaLogLevel level, Exception exception) { }
        public void Log(SiestaLogLevel level, string message) { }
        public void Log(SiestaLogLevel level, Exception exception, string message) { }
        public void Log(SiestaLogLevel level, string format, params object[] args) { }
    }

    /// <summary>
    /// Siesta's log, written to the logger set last
    /// </summary>
    public static class Log
    {
        private static ISiestaLogger s_logger = new SiestaNullLogger();

        public static void SetLogger(ISiestaLogger logger)
        {
            // A null logger falls back to the discarding one, so s_logger never holds null and no
            // call needs to check it.
            s_logger = logger ?? new SiestaNullLogger();
        }

        public static void Debug(string format, params object[] args)
        {
            Write(SiestaLogLevel.Debug, format, args);
        }

        public static void Warn(string format, params object[] args)
        {
            Write(SiestaLogLevel.Warn, format, args);
        }

        public static void Error(string format, params object[] args)
        {
            Write(SiestaLogLevel.Error, format, args);
        }

        public static void Error(Exception exception)
        {
            s_logger.Log(SiestaLogLevel.Error, exception);
        }

        private static void Write(SiestaLogLevel level, string format, object[] args)
        {
            // A null or empty argument array goes to the plain message overload; only real
            // arguments reach the format overload.
            if (args == null || args.Length == 0)
                s_logger.Log(level, format);
            else
                s_logger.Log(level, format, args);
        }
    }
}
