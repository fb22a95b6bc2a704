/*
 * Lets tests control sends: each Send defers to the base stub client, returns a canceled reply
 * when the OnCanSend handler refuses, or replays the next queued status code as a failure reply.
 * The handler takes priority, so queued codes are only consumed while no OnCanSend handler is
 * attached.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Siesta
{
    /// <summary>
    /// When asked to send, returns next queued response code
    /// or runs the base stub client if no queued code exists
    /// </summary>
    public class ControllableStubClient : StubClient
    {
        /// <summary>
        /// While attached, this handler alone decides each send; with several handlers, only the
        /// last one's result counts.
        /// </summary>
        public event Func<RestRequest, bool> OnCanSend;

        /// <summary>
        /// Return code queue
        /// </summary>
        private Queue<int> m_responseCodes = new Queue<int>();

        public ControllableStubClient(ISiestaFiles files)
            : base(files)
        {
        }

        public override async Task<RestReply<T>> Send<T>(RestRequest request)
        {
            if (OnCanSend != null)
            {
                if (OnCanSend(request))
                {
                    return await base.Send<T>(request);
                }
                else
                {
                    await Task.Delay(300);
                    
                    return RestReply<T>.CreateCanceled("Cotrolled cancel");
                }
            }
            else if (m_responseCodes.Count > 0)
            {
                // Codes come out in enqueue order: after EnqueueCodeRange(new[] { 500, 404 }), the
                // next two sends return 500 then 404, and the third goes to the base client.
                int code = m_responseCodes.Dequeue();

                // Both synthetic paths wait 300 ms, the figure this reply reports in ResponseMs.
                await Task.Delay(300);

                return new RestReply<T>
                {
                    Code = code,
                    Message = "Cotrolled failure",
                    Object = null,
                    Content = null,
                    Headers = new Dictionary<string, string>(),
                    ResponseMs = 300
                };
            }
            else
            {
                return await base.Send<T>(request);
            }
        }

        /// <summary>
        /// Queue - Enqueue code
        /// </summary>
        /// <param name="code">Code to enqueue</param>
        public void EnqueueCode(int code)
        {
            m_responseCodes.Enqueue(code);
        }

        public void EnqueueCodeRange(IEnumerable<int> codes)
        {
            foreach (var c in codes)
            {
                m_responseCodes.Enqueue(c);
            }
        }
    }
}
