/*
 * The logging calls used by the framework, at five levels from Trace to Error. Each level takes a
 * plain message or a format string with arguments, and Error also accepts an exception.
 */
namespace Consortium.Client.Core.Utility
{
    using System;

    public interface ILogger
    {
        void Trace(string message);

        void Trace(string format, params object[] args);

        void Debug(string message);

        void Debug(string format, params object[] args);

        void Info(string message);

        void Info(string format, params object[] args);

        void Warn(string message);

        void Warn(string format, params object[] args);

        void Error(string message);

        void Error(string format, params object[] args);

        void Error(Exception exception);

        void Error(Exception exception, string message);
    }
}
