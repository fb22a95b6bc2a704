/*
 * Plain data holder pairing a numeric error code with a message.
 */
namespace Consortium.Client.Core
{
    public class ErrorInfo
    {
        public int Code { get; set; }
        public string Message { get; set; }
    }
}
