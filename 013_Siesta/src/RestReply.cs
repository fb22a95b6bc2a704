using System;
using System.Collections.Generic;

namespace Siesta
{
    /// <summary>
    /// Reply to a request
    /// </summary>
    /// <typeparam name="T">Type of the deserialized body</typeparam>
    public class RestReply<T> where T : class
    {
        /// <summary>
        /// Code given to a canceled request
        /// </summary>
        private const int c_canceled = -1;
        /// <summary>
        /// Code given to a request that timed out
        /// </summary>
        private const int c_timedOut = -2;

        /// <summary>
        /// HTTP status code, or a negative code when no reply came
        /// </summary>
        public int Code { get; set; }
        /// <summary>
        /// HTTP status code
        /// </summary>
        public System.Net.HttpStatusCode StatusCode
        {
            get { return (System.Net.HttpStatusCode)Code; }
        }
        /// <summary>
        /// Status message
        /// </summary>
        public string Message { get; set; }
        /// <summary>
        /// Deserialized body
        /// </summary>
        public T Object { get; set; }
        /// <summary>
        /// Raw body
        /// </summary>
        public byte[] Content { get; set; }
        /// <summary>
        /// Reply headers
        /// </summary>
        public Dictionary<string, string> Headers { get; set; }
        /// <summary>
        /// Media type of the body
        /// </summary>
        public string MediaType { get; set; }
        /// <summary>
        /// Time taken
        /// </summary>
        public int ResponseMs { get; set; }
        /// <summary>
        /// TRUE for a 2xx status
        /// </summary>
        public bool Success
        {
            get { return Code >= 200 && Code < 300; }
        }
        /// <summary>
        /// TRUE for a canceled request
        /// </summary>
        public bool IsCancelled
        {
            get { return Code == c_canceled; }
        }

        /// <summary>
        /// Reply for a canceled request
        /// </summary>
        public static RestReply<T> CreateCanceled(string message)
        {
            return new RestReply<T> { Code = c_canceled, Message = message, Headers = new Dictionary<string, string>() };
        }
        /// <summary>
        /// Reply for a request that timed out
        /// </summary>
        public static RestReply<T> CreateTimedOut(string message)
        {
            return new RestReply<T> { Code = c_timedOut, Message = message, Headers = new Dictionary<string, string>() };
        }
        /// <summary>
        /// Copy of a reply with its body cast to another type
        /// </summary>
        public static RestReply<TOut> Cast<TOut>(RestReply<T> reply) where TOut : class
        {
            if (reply == null) return null;

            return new RestReply<TOut>
            {
                Code = reply.Code,
                Message = reply.Message,
                Object = reply.Object as TOut,
                Content = reply.Content,
                Headers = reply.Headers,
                MediaType = reply.MediaType,
                ResponseMs = reply.ResponseMs
            };
        }
        /// <summary>
        /// Mark this reply canceled
        /// </summary>
        public RestReply<T> SetCanceled(Exception ex)
        {
            Code = c_canceled;
            Message = ex == null ? "Canceled" : ex.Message;
            Object = null;
            return this;
        }
    }
}
