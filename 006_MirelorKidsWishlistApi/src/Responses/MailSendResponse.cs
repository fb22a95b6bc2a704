/*
 * Mail send result with a success flag, message and HTTP status, visible only within its assembly.
 */
using System.Net;

namespace Mirelor.KidsWishlist.Api.Responses
{
    internal class MailSendResponse
    {
        public bool Success { get; set; }

        public string Message { get; set; }

        public HttpStatusCode StatusCode { get; set; }
    }
}
