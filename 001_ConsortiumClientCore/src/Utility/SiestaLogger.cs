/*
 * Adapts Siesta's ISiestaLogger onto the application's ILogger, which is resolved from the current
 * TinyIoC container on first use and reused afterwards. All four overloads map Siesta levels one
 * to one onto logger calls, except Fatal, which is written as Error. The exception object reaches
 * the logger only at Error and Fatal; other levels log text alone. A level outside the six handled
 * cases is ignored without output.
 */
namespace Consortium.Client.Core.Utility
{
    using System;
    using Siesta;
    
    public class SiestaLogger : ISiestaLogger
    {
        private ILogger _logger = null;
        public ILogger Logger
        {
            // Resolution waits until the first log call, so ILogger only needs to be registered by
            // then; a non-null result is cached in _logger for later calls.
            get { return _logger ?? (_logger = TinyIoC.TinyIoCContainer.Current.Resolve<ILogger>()); }
        }
        
        /// <summary>
        /// Without a separate message, exception.Message serves as the text; at Debug, Info, Trace
        /// and Warn the exception's type and stack trace are not recorded.
        /// </summary>
        public void Log(SiestaLogLevel level, Exception exception)
        {
            switch(level)
            {
                case SiestaLogLevel.Debug:
                    Logger.Debug(exception.Message);
                    break;
                
                case SiestaLogLevel.Error:
                    Logger.Error(exception, exception.Message);
                    break;
                
                // Fatal maps onto Error, so the two levels are written the same way.
                case SiestaLogLevel.Fatal:
                    Logger.Error(exception, exception.Message);
                    break;
                
                case SiestaLogLevel.Info:
                    Logger.Info(exception.Message);
                    break;
                
                case SiestaLogLevel.Trace:
                    Logger.Trace(exception.Message);
                    break;
                
                case SiestaLogLevel.Warn:
                    Logger.Warn(exception.Message);
                    break;
            }    
        }

        /// <summary>
        /// Message-only form; nothing is attached at Error or Fatal.
        /// </summary>
        public void Log(SiestaLogLevel level, string message)
        {
            switch(level)
            {
                case SiestaLogLevel.Debug:
                    Logger.Debug(message);
                    break;
                
                case SiestaLogLevel.Error:
                    Logger.Error(message);
                    break;
                
                case SiestaLogLevel.Fatal:
                    Logger.Error(message);
                    break;
                
                case SiestaLogLevel.Info:
                    Logger.Info(message);
                    break;
                
                case SiestaLogLevel.Trace:
                    Logger.Trace(message);
                    break;
                
                case SiestaLogLevel.Warn:
                    Logger.Warn(message);
                    break;
            }    
        }

        /// <summary>
        /// The given message is used instead of exception.Message; the exception goes along only
        /// for Error and Fatal, as in the exception-only overload.
        /// </summary>
        public void Log(SiestaLogLevel level, Exception exception, string message)
        {
            switch(level)
            {
                case SiestaLogLevel.Debug:
                    Logger.Debug(message);
                    break;
                
                case SiestaLogLevel.Error:
                    Logger.Error(exception, message);
                    break;
                
                case SiestaLogLevel.Fatal:
                    Logger.Error(exception, message);
                    break;
                
                case SiestaLogLevel.Info:
                    Logger.Info(message);
                    break;
                
                case SiestaLogLevel.Trace:
                    Logger.Trace(message);
                    break;
                
                case SiestaLogLevel.Warn:
                    Logger.Warn(message);
                    break;
            }    
        }

        /// <summary>
        /// Format and args are forwarded unchanged, leaving the logger to merge them; a call with
        /// no args passes an empty array.
        /// </summary>
        public void Log(SiestaLogLevel level, string format, params object[] args)
        {
            switch(level)
            {
                case SiestaLogLevel.Debug:
                    Logger.Debug(format, args);
                    break;
                
                case SiestaLogLevel.Error:
                    Logger.Error(format, args);
                    break;
                
                case SiestaLogLevel.Fatal:
                    Logger.Error(format, args);
                    break;
                
                case SiestaLogLevel.Info:
                    Logger.Info(format, args);
                    break;
                
                case SiestaLogLevel.Trace:
                    Logger.Trace(format, args);
                    break;
                
                case SiestaLogLevel.Warn:
                    Logger.Warn(format, args);
                    break;
            }
        }
    }
}
