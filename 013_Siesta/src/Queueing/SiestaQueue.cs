/*
 * Runs REST requests through a persistent FIFO queue with one background worker that sends each
 * request through a wrapped client, retrying failures and giving up on expired or exhausted ones.
 * Send loads the queue on first use, wraps the request in a Queuer and returns a task that
 * completes once the worker has finished with that request. ProcessQueue peeks the head and calls
 * Process through reflection so the generic body type stored on each Queuer can be used. Start,
 * Pause and Stop take m_runningStateMutex one at a time, and the queue is written back to storage
 * after each processed item and when the worker exits.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;

namespace Siesta.Queueing
{
    /// <summary>
    /// Acts as a SiestaClientBase by forwarding configuration to m_client, but sends go through the
    /// queue instead of directly.
    /// </summary>
    public class SiestaQueue 
        : SiestaClientBase
    {
        #region Properties
        /// <summary>
        /// True moves a failed request to the tail so others get a turn; false retries the same
        /// head request until it succeeds, expires or runs out of retries.
        /// </summary>
        public bool UseRoundRobin { get; set; }
        /// <summary>
        /// Copied into each new Queuer; each failed attempt counts down the copy, not this value.
        /// </summary>
        public int MaxRetries { get; set; }
        /// <summary>
        /// Hours from enqueue until a request expires; zero or less means queued requests never
        /// expire.
        /// </summary>
        public int ExpiryHours { get; set; }
        /// <summary>
        /// Added to a request's backoff after each failure, capped at MaxDelayMs.
        /// </summary>
        public int FailedDelayIncreaseMs { get; set; }
        public int MaxDelayMs { get; set; }
        /// <summary>
        /// Reads zero while the queue has not yet been loaded from storage.
        /// </summary>
        public int QueuerCount
        {
            get
            {
                lock (m_queueLock)
                    return m_queue == null ? 0 : m_queue.Count;
            }
        }
        /// <summary>
        /// Cleared by Stop and when MaxSendAttempts is reached; CheckRunning starts no worker while
        /// it is false.
        /// </summary>
        private bool CanRun { get; set; }
        private bool HasQueuers
        {
            get
            {
                return QueuerCount > 0;
            }
        }
        /// <summary>
        /// Null means unlimited; otherwise the worker stops after this many Process calls in one
        /// session.
        /// </summary>
        private int? MaxSendAttempts { get; set; }
        /// <summary>
        /// Counts Process calls by the worker, and is reset by Start and at the start of each
        /// worker run.
        /// </summary>
        private int SessionSendAttempts { get; set; }
        #endregion

        #region Fields
        /// <summary>
        /// Does the real sending and holds all connection settings; the property overrides read and
        /// write through it.
        /// </summary>
        private SiestaClientBase m_client;
        
        private object m_queueLock = new object();
        /// <summary>
        /// Null until ValidateQueue has loaded it; guarded by m_queueLock, and the worker treats
        /// the head item as the one in progress.
        /// </summary>
        private Queue<Queuer> m_queue;
        private ISiestaQueueStore m_storage;

        private readonly string c_name;
        /// <summary>
        /// Open generic Process&lt;T&gt;, closed per item with its BodyType in ProcessQueue.
        /// </summary>
        private MethodInfo m_processMethod;

        /// <summary>
        /// Set by Pause to m_pause's task; the worker awaits it at the top of its loop, and
        /// completing m_pause resumes it.
        /// </summary>
        private Task m_pauseToken;
        private TaskCompletionSource<object> m_pause;
        /// <summary>
        /// Completed by the worker once it has reached the pause point, so Pause can return only
        /// after the worker has actually stopped.
        /// </summary>
        private TaskCompletionSource<object> m_pauseWaiter;

        private object m_workerTaskLock = new object();
        private Task m_workerTask;
        /// <summary>
        /// Replaced with a new source each time CheckRunning starts a worker; Stop cancels it.
        /// </summary>
        private CancellationTokenSource m_workerCancellation;

        private object m_queueLoadingLock = new object();
        private Task m_queueLoadingTask;

        /// <summary>
        /// Completed and set to null after the constructor's load-and-autostart continuation,
        /// letting Pause and WaitTillEnd wait for startup.
        /// </summary>
        private TaskCompletionSource<RestReply<object>> m_startUpWait;

        #region Locks
        private SemaphoreSlim m_saveMutex = new SemaphoreSlim(1);
        private SemaphoreSlim m_runningStateMutex = new SemaphoreSlim(1);
        #endregion
        #endregion

        #region Constructors
        /// <summary>
        /// Throws for a missing name, storage or client, then starts loading the queue without
        /// blocking; with AutoStart the worker starts once loading finishes.
        /// </summary>
        public SiestaQueue(Desc desc)
            : base(null)
        {
            if (string.IsNullOrEmpty(desc.Name))
                throw new ArgumentNullException("name");
            else if (desc.Storage == null)
                throw new ArgumentNullException("storage");
            else if (desc.Client == null)
                throw new ArgumentNullException("client");

            m_storage = desc.Storage;
            m_client = desc.Client;
            c_name = desc.Name;
            UseRoundRobin = desc.UseRoundRobin;
            MaxRetries = desc.MaxRetries;
            ExpiryHours = desc.ExpiryHours;
            CanRun = desc.AutoStart;
            MaxSendAttempts = desc.MaxSendAttempts;
            FailedDelayIncreaseMs = desc.FailedDelayIncreaseMs;
            MaxDelayMs = desc.MaxDelayMs;
            SessionSendAttempts = 0;

            // Looked up once here so ProcessQueue only needs MakeGenericMethod per item.
            m_processMethod = typeof(SiestaQueue).GetTypeInfo().GetDeclaredMethod("Process");

            m_startUpWait = new TaskCompletionSource<RestReply<object>>();

            // Runs in the background; WaitForStartup is how later callers wait for it.
            ValidateQueue().ContinueWith(async t =>
            {
                if(CanRun)
                    await Start().ConfigureAwait(false);

                m_startUpWait.TrySetResult(null);
                // Set to null so WaitForStartup stops awaiting once startup is over.
                m_startUpWait = null;
            });
        }

        /// <summary>
        /// Builds a Desc with the given values and Desc defaults for every other setting.
        /// </summary>
        public SiestaQueue(string name, ISiestaQueueStore storage, ISiestaSend send, ISiestaLogger logger, bool autoStart)
            : this(new Desc()
            {
                Name = name,
                Storage = storage,
                Client = new SiestaClient(send, logger),
                AutoStart = autoStart
            })
        { }

        public SiestaQueue(string name, ISiestaQueueStore storage, ISiestaSend send, bool autoStart)
            : this(new Desc()
            {
                Name = name,
                Storage = storage,
                Client = new SiestaClient(send),
                AutoStart = autoStart
            })
        { }
        #endregion

        #region Overrides
        /// <summary>
        /// These overrides hold no state of their own; after Dispose sets m_client to null, getters
        /// return defaults and setters do nothing.
        /// </summary>
        public override int TimeoutMs
        {
            get
            {
                return m_client == null ? 0 : m_client.TimeoutMs;
            }
            set
            {
                if (m_client != null) m_client.TimeoutMs = value;
            }
        }

        public override Uri BaseUri
        {
            get
            {
                return m_client == null ? null : m_client.BaseUri;
            }
            set
            {
                if (m_client != null) m_client.BaseUri = value;
            }
        }

        public override bool DeserialiseOnError
        {
            get
            {
                return m_client == null ? false : m_client.DeserialiseOnError;
            }
            set
            {
                if (m_client != null) m_client.DeserialiseOnError = value;
            }
        }

        public override bool HasConnection
        {
            get
            {
                return m_client == null ? false : m_client.HasConnection;
            }
            set
            {
                if (m_client != null) m_client.HasConnection = value;
            }
        }

        public override System.Net.CookieContainer Cookies
        {
            get
            {
                return m_client == null ? null : m_client.Cookies;
            }
            set
            {
                if (m_client != null) m_client.Cookies = value;
            }
        }

        /// <summary>
        /// Registers on the wrapped client and on this instance, so both hold the serializer.
        /// </summary>
        public override void RegisterSerializer(ISiestaSerializer serializer, bool makeDefault = false)
        {
            m_client.RegisterSerializer(serializer, makeDefault);
            this.InternalRegisterSerializer(serializer, makeDefault);
        }

        public override void RegisterRouter(ISiestaRouter router)
        {
            m_client.RegisterRouter(router);
            this.InternalRegisterRouter(router);
        }

        public override void SetAuthentication(string username, string password)
        {
            m_client.SetAuthentication(username, password);
        }

        public override void SetAuthentication(string username, string password, Uri host)
        {
            m_client.SetAuthentication(username, password, host);
        }

        public override void SetAuthenticationHeader(string type, string token)
        {
            m_client.SetAuthenticationHeader(type, token);
        }

        public override void SetAuthenticationHeader(string type, string token, Uri host)
        {
            m_client.SetAuthenticationHeader(type, token, host);
        }

        public override void ClearAuthentication()
        {
            m_client.ClearAuthentication();
        }

        public override void ClearAuthentication(Uri host)
        {
            m_client.ClearAuthentication(host);
        }

        public override void ClearCookies()
        {
            m_client.ClearCookies();
        }

        public override void SetTrustUnsignedSSL(bool trust)
        {
            m_client.SetTrustUnsignedSSL(trust);
        }
        #endregion

        #region Public Functions

        /// <summary>
        /// Waits in order for startup, any queue load in progress and the current worker; a worker
        /// started after this call is not awaited.
        /// </summary>
        public async Task WaitTillEnd()
        {
            await WaitForStartup().ConfigureAwait(false);
            if (m_queueLoadingTask != null)
                await m_queueLoadingTask.ConfigureAwait(false);
            if (m_workerTask != null)
                await m_workerTask.ConfigureAwait(false);
        }

        /// <summary>
        /// Returns at once when startup has finished or m_startUpWait is already null.
        /// </summary>
        private async Task WaitForStartup()
        {
            if(m_startUpWait != null)
                await m_startUpWait.Task.ConfigureAwait(false);
        }

        /// <summary>
        /// Sets the session limit before starting; it persists for later Start calls.
        /// </summary>
        public Task<IEnumerable<Task>> Start(int maxSendAttempts)
        {
            MaxSendAttempts = maxSendAttempts;
            return Start();
        }

        /// <summary>
        /// Resets the session count, releases a pending pause, loads the queue if needed and starts
        /// the worker when items exist, then returns one task per item queued at that moment.
        /// </summary>
        public async Task<IEnumerable<Task>> Start()
        {
            await m_runningStateMutex.WaitAsync().ConfigureAwait(false); 

            CanRun = true;
            SessionSendAttempts = 0;

            // if paused, resume
            if(m_pause != null)
                m_pause.TrySetResult(null);

            // The queue must be loaded before CheckRunning, which does nothing while m_queue is
            // null.
            await ValidateQueue().ConfigureAwait(false);
            CheckRunning();
            m_runningStateMutex.Release();

            // Runs after the mutex is released, so Pause or Stop can proceed while callers collect
            // the tasks.
            return await GetTasks().ConfigureAwait(false);
        }

        /// <summary>
        /// Holds the running-state mutex until the worker has paused or finished, so a Start can't
        /// slip in and resolve the pause before the worker sees it.
        /// </summary>
        public async Task Pause()
        {
            await m_runningStateMutex.WaitAsync().ConfigureAwait(false); 
            await WaitForStartup().ConfigureAwait(false);
            
            // A fresh pair is created on each call; the worker clears both fields once it resumes.
            m_pause = new TaskCompletionSource<object>();
            TaskCompletionSource<object> pauseWaiter = new TaskCompletionSource<object>();
            m_pauseWaiter = pauseWaiter;
            m_pauseToken = m_pause.Task;
            Task worker;
            lock (m_workerTaskLock)
                worker = m_workerTask;
            // Waiting on the worker as well keeps this from blocking forever when the queue
            // empties before the worker reaches its pause check.
            if (worker != null)
                await Task.WhenAny(pauseWaiter.Task, worker).ConfigureAwait(false);
            m_runningStateMutex.Release();
        }

        /// <summary>
        /// Disables autostart, cancels the worker and releases any pause so a paused worker can
        /// observe the cancellation, waits for it, then persists the queue.
        /// </summary>
        public async Task Stop()
        {
            await m_runningStateMutex.WaitAsync().ConfigureAwait(false); 

            CanRun = false;

            lock(m_workerTaskLock)
            {
                if(m_workerCancellation != null)
                {
                    m_workerCancellation.Cancel();
                    if(m_pause != null)
                        m_pause.TrySetResult(null);
                }
            }

            // Cancellation exceptions from the worker are swallowed, since cancelling is the
            // expected way for it to end here.
            if (m_workerTask != null)
            {
                try
                {
                    await m_workerTask.ConfigureAwait(false);
                }
                catch (TaskCanceledException) { }
                catch (AggregateException) { }
            }

            if (m_workerCancellation != null)
            {
                m_workerCancellation.Dispose();
                m_workerCancellation = null;
            }

            // Saves whatever remains in the queue, including items that were never sent.
            await Serialize().ConfigureAwait(false);

            m_runningStateMutex.Release();
        }

        /// <summary>
        /// Starts a worker only if running is allowed, the queue is loaded and non-empty, and no
        /// live worker exists.
        /// </summary>
        private void CheckRunning()
        {
            if (!CanRun || m_queue == null)
                return;

            lock (m_queueLock)
            {
                if (m_queue.Count <= 0)
                    return;
            }

            // CanRun is checked again under the worker lock because Stop may clear it between the
            // first check and here.
            lock (m_workerTaskLock)
            {
                if (CanRun)
                {
                    // only start one
                    if (m_workerTask == null || m_workerTask.IsCompleted || m_workerTask.IsCanceled || m_workerTask.IsFaulted)
                    {
                        // Create the cancellation toke for the task
                        m_workerCancellation = new CancellationTokenSource();

                        // start the task
                        m_workerTask = Task.Run(ProcessQueue);
                    }
                }
            }
        }

        /// <summary>
        /// Each task comes from Queuer.WaitAsync, so it completes when the worker finishes that
        /// item.
        /// </summary>
        private async Task<IEnumerable<Task>> GetTasks()
        {
            await ValidateQueue().ConfigureAwait(false);
            lock (m_queueLock)
            {
                List<Task> tasks = new List<Task>();
                foreach (Queuer queued in m_queue)
                    tasks.Add(queued.WaitAsync());
                return tasks;
            }
        }
        #endregion

        #region Overridable Functions
        /// <summary>
        /// Returns a task that completes when the worker has dealt with the request, not when it is
        /// enqueued.
        /// </summary>
        public override async Task<RestReply<T>> Send<T>(RestRequest request)
        {
            await ValidateQueue().ConfigureAwait(false);

            SetFullRoute(request);

            return await Enqueue<T>(request).ConfigureAwait(false);
        }

        /// <summary>
        /// Enqueues under the lock, then pokes CheckRunning so an idle worker starts for this item.
        /// </summary>
        private Task<RestReply<T>> Enqueue<T>(RestRequest request)
            where T : class
        {
            Queuer<T> queuer = null;
            
            // add the new task to the list of tasks
            lock (m_queueLock)
            {
                queuer = new Queuer<T>(request, MaxRetries, CreateExpires());
                m_queue.Enqueue(queuer);
            }

            CheckRunning();

            // The cast works because Queuer<T>.WaitAsync returns its typed completion task.
            return queuer.WaitAsync() as Task<RestReply<T>>;
        }

        /// <summary>
        /// Never returns normally: the thrown TaskCanceledException tells ProcessQueue to skip
        /// OnCompleted, so the caller's task stays pending until a later attempt.
        /// </summary>
        private Task<RestReply<T>> EnqueueRetry<T>(Queuer request) 
            where T : class
        {
            lock (m_queueLock)
            {
                request.OnAttemptFailed(FailedDelayIncreaseMs, MaxDelayMs);
                m_queue.Enqueue(request);
            }

            // ProcessQueue catches this exception and moves on to the next head item.
            throw new TaskCanceledException("Canceled task as request failed and task needs to be added to the end of the queue");
        }

        /// <summary>
        /// Handles the head item only: it dequeues on expiry, on exhausted retries or on success,
        /// and on failure either moves it to the tail or retries it in place after its backoff
        /// delay.
        /// </summary>
        public async Task<RestReply<T>> Process<T>(Queuer next, CancellationToken ct)
            where T : class
        {
            Log.Debug("Processing: " + next.Request.Route);

            // Expiry is checked before retries, so an expired item reports expiry even when
            // retries remain.
            if (next.HasExpried())
            {
                Log.Debug("Processed HasExpried: " + next.Request.Route);
                // remove from Queue
                lock (m_queueLock)
                    m_queue.Dequeue();

                return RestReply<T>.CreateTimedOut("Queued request has expired");
            }
            
            // MaxRetries reaches zero only through OnAttemptFailed; for example, with the default
            // 5 the sixth call after five failures ends up here.
            if (next.HasHitMaxRetries())
            {
                Log.Debug("Processed HasHitMaxRetries: " + next.Request.Route);
                // remove from Queue
                lock (m_queueLock)
                    m_queue.Dequeue();

                return RestReply<T>.CreateTimedOut("Queued request run out of retires");
            }
            
            // For example, if ValidSendTime is 1500ms ahead, this waits 1500ms; a time already
            // passed gives a delay of zero or less and sends at once.
            if (next.ValidSendTime.HasValue)
            {
                TimeSpan timeSpan = next.ValidSendTime.Value - DateTime.Now;
                int delay = (int)timeSpan.TotalMilliseconds;
                if (delay > 0)
                {
                    Log.Debug("Wait {0}ms before sending {1}", delay, next.Request.Route);
                    await Task.Delay(timeSpan);
                }
            }

            // pass it to be processed by the client
            RestReply<T> reply = await m_client.Send<T>(next.Request).ConfigureAwait(false);

            // if successful then break out we are done
            if (reply.Success)
            {
                Log.Debug("Processed Success: " + next.Request.Route);
                // remove from Queue
                lock (m_queueLock)
                    m_queue.Dequeue();
                    
                return reply;
            }
            Log.Debug("Processed: {0} but failed re-adding", next.Request.Route);

            // Cancel the process incase the user has cancelled
            ct.ThrowIfCancellationRequested();

            // Round robin dequeues the item just peeked, which is still at the head, and re-adds
            // it at the tail through EnqueueRetry.
            if (UseRoundRobin)
            {
                Queuer failed;
                lock (m_queueLock)
                    failed = m_queue.Dequeue();
                return await EnqueueRetry<T>(failed).ConfigureAwait(false);
            }
            else
            {
                // Non-round-robin recurses on the same head item; the backoff set here is waited
                // out at the top of the next call, and the whole chain counts as one session
                // attempt.
                next.OnAttemptFailed(FailedDelayIncreaseMs, MaxDelayMs);
                return await Process<T>(next, m_workerCancellation.Token).ConfigureAwait(false);
            }
        }
        #endregion

        #region Private Functions
        /// <summary>
        /// For example, with the default 24 hours, a request enqueued now expires 24 hours later.
        /// </summary>
        private DateTime? CreateExpires()
        {
            return ExpiryHours <= 0 ? (DateTime?)null : DateTime.Now.AddHours(ExpiryHours);
        }
        #endregion

        #region Dispose Pattern
        /// <summary>
        /// Stops the worker synchronously, which also saves the queue, before disposing the wrapped
        /// client.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (Disposed)
                return;

            if(disposing)
            {
                Stop().GetAwaiter().GetResult();
                // Managed resources
                if(m_client != null)
                {
                    m_client.Dispose();
                    m_client = null;
                }
                if(m_workerCancellation != null) {
                    m_workerCancellation.Dispose();
                    m_workerCancellation = null;
                }
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Children
        /// <summary>
        /// Holds one queued request with its retry count, expiry, backoff state and the completion
        /// that reports its result.
        /// </summary>
        public class Queuer
        {
            #region Properties
            public RestRequest Request { get; set; }
            public Type BodyType { get; set; }
            public int MaxRetries { get; set; }
            public DateTime? Expires { get; set; }
            /// <summary>
            /// Null until the first failure; Process waits until this time before sending.
            /// </summary>
            public DateTime? ValidSendTime { get; set; }
            
            /// <summary>
            /// Used only by plain Queuer instances; Queuer&lt;T&gt; declares its own typed source
            /// under the same name.
            /// </summary>
            private TaskCompletionSource<object> CompletionSource { get; set; }
            #endregion

            #region Constructors

            public Queuer(RestRequest request, int maxRetries, DateTime? expries, Type bodyType)
            {
                this.Request = request;
                this.Expires = expries;
                this.MaxRetries = maxRetries;
                this.BodyType = bodyType;
                this.CompletionSource = new TaskCompletionSource<object>();

                this.ValidSendTime = null;
            }

            public Queuer(RestRequest request, int maxRetries, DateTime? expries) : 
                this(request, maxRetries, expries, typeof(object))
            { }

            public Queuer(RestRequest request, int maxRetries) : 
                this(request, maxRetries, null, typeof(object))
            { }

            public Queuer() :
                this(null, 5, null, typeof(object))
            { }
            #endregion

            #region Fields
            /// <summary>
            /// Backoff in milliseconds, growing with each failure up to the given maximum.
            /// </summary>
            private int m_delay;
            #endregion

            #region Virtual Functions
            /// <summary>
            /// Returns the task the enqueuer waits on; Queuer&lt;T&gt; overrides it to return its
            /// typed task.
            /// </summary>
            public virtual Task WaitAsync()
            {
                return CompletionSource.Task;
            }

            #endregion

            #region Functions
            public bool HasExpried()
            {
                return Expires.HasValue && Expires.Value <= DateTime.Now;
            }

            public bool HasHitMaxRetries()
            {
                // MaxRetries counts down, so zero or less means no attempts remain.
                return MaxRetries <= 0;
            }

            /// <summary>
            /// For example, with 500ms steps and a 30000ms cap, successive failures give delays of
            /// 500, 1000, 1500ms and so on until 30000; it returns false once the count reaches
            /// zero.
            /// </summary>
            public bool OnAttemptFailed(int delayIncrease, int maxDelay)
            {
                m_delay += delayIncrease;
                m_delay = Math.Min(m_delay, maxDelay);
                ValidSendTime = DateTime.Now.AddMilliseconds(m_delay);

                Log.Debug("{0} failed so delay {1}ms before sending again. Will be allowed to send after {2}", Request.Route, m_delay, ValidSendTime.ToString());
                MaxRetries--;
                return !HasHitMaxRetries();

            }

            /// <summary>
            /// Builds the result for a plain Queuer when the element type is only known as
            /// BodyType, converting the reply to RestReply&lt;object&gt; by reflection.
            /// </summary>
            public virtual async Task OnCompleted(Task task)
            {
                object result = null;

                try
                {
                    // Builds the type name of Task<RestReply<BodyType>> so its Result property can
                    // be read from the untyped task.
                    string restRply = string.Format("System.Threading.Tasks.Task`1[[Siesta.RestReply`1[[{0}]], Siesta.Client.Core]]", BodyType.AssemblyQualifiedName);
                    Type type = System.Type.GetType(restRply);
                    object reply = type.GetTypeInfo().GetDeclaredProperty("Result").GetMethod.Invoke(task, null);
                    MethodInfo castMethod = reply.GetType().GetTypeInfo().GetDeclaredMethod("Cast").MakeGenericMethod(typeof(object));
                    result = castMethod.Invoke(null, new object[] { reply });
                }
                catch (Exception e)
                {
                    Log.Error("Could not cast return data {0}", e.ToString());
                }
                finally
                {
                    // Runs even when the conversion fails, so waiters always finish, receiving
                    // null in that case.
                    CompletionSource.TrySetResult(result as RestReply<object>);
                }
            }
            #endregion
        }

        /// <summary>
        /// Typed form made by Send, so the caller's task carries RestReply&lt;T&gt; directly.
        /// </summary>
        public class Queuer<T>
            : Queuer
            where T : class
        {

            #region Constructors
            public Queuer(RestRequest request, int maxRetries, DateTime? expries) 
                : base(request, maxRetries, expries)
            {
                this.CompletionSource = new TaskCompletionSource<RestReply<T>>();
                this.BodyType = typeof(T);
            }

            public Queuer(RestRequest request, int maxRetries) 
                : base(request, maxRetries)
            {
                this.CompletionSource = new TaskCompletionSource<RestReply<T>>();
                this.BodyType = typeof(T);
            }
            #endregion

            #region Properties
            /// <summary>
            /// Hides the base source; the base constructor still creates its own, which this class
            /// doesn't use.
            /// </summary>
            private TaskCompletionSource<RestReply<T>> CompletionSource { get; set; }
            #endregion

            #region Overrides
            public override Task WaitAsync()
            {
                return CompletionSource.Task;
            }

            /// <summary>
            /// Sets the typed result from the finished Process&lt;T&gt; task.
            /// </summary>
            public override async Task OnCompleted(Task task)
            {
                Task<RestReply<T>> taskTyped = task as Task<RestReply<T>>;
                TaskCompletionSource<RestReply<T>> completionSource = CompletionSource;

                completionSource.TrySetResult(await taskTyped);
            }
            #endregion
        }

        /// <summary>
        /// Settings for the main constructor; Name, Client and Storage must be set, the rest have
        /// defaults.
        /// </summary>
        public class Desc
        {
            #region Properties
            public string Name { get; set; }
            public SiestaClientBase Client { get; set; }
            public ISiestaQueueStore Storage { get; set; }
            public bool AutoStart { get; set; }
            public bool UseRoundRobin { get; set; }
            public int MaxRetries { get; set; }
            public int ExpiryHours { get; set; }
            public int? MaxSendAttempts { get; set; }
            public int FailedDelayIncreaseMs { get; set; }
            public int MaxDelayMs { get; set; }
            #endregion

            #region Constructors
            /// <summary>
            /// Defaults: autostart, round robin, 5 retries, 24-hour expiry, no send limit, and
            /// backoff of 500ms per failure capped at 30000ms.
            /// </summary>
            public Desc()
            {
                this.Name = null;
                this.Client = null;
                this.Storage = null;
                this.AutoStart = true;
                this.UseRoundRobin = true;
                this.MaxRetries = 5;
                this.ExpiryHours = 24;
                this.MaxSendAttempts = null;
                this.FailedDelayIncreaseMs = 500;
                this.MaxDelayMs = 30000; // 30 secs
            }
            #endregion
        }
        #endregion
        
        #region Queue
        /// <summary>
        /// Worker loop: sends head items one at a time until the queue is empty, then clears its
        /// own handles and checks whether new items arrived; any exit saves the queue.
        /// </summary>
        private async Task ProcessQueue()
        {
            Queuer next = null;

            try
            {
                SessionSendAttempts = 0;
                Log.Debug("Started processing queue");
                await ValidateQueue().ConfigureAwait(false);

                // Each pass pauses if asked, stops when the session limit is reached, then
                // processes the head; for example, with MaxSendAttempts 3 the fourth pass throws,
                // which the outer catch treats as cancellation, and CanRun stays false.
                while (HasQueuers)
                {
                    // Check to see if we have been flagged to pause
                    if(m_pauseToken != null)
                    {
                        // Signals Pause that the worker has stopped, then waits until Start or
                        // Stop completes m_pause.
                        Log.Debug("Processing queue paused");
                        m_pauseWaiter.TrySetResult(null);
                        m_pauseWaiter = null;
                        await m_pauseToken.ConfigureAwait(false);
                        m_pauseToken = null;
                        m_pause = null;
                        Log.Debug("Processing queue unpaused");
                    }

                    // if the user has set max send attempts we have to check it
                    if (MaxSendAttempts.HasValue && SessionSendAttempts >= MaxSendAttempts.Value)
                    {
                        // disable as stating as we have sent too many requests
                        CanRun = false;
                        // set error message
                        throw new TaskCanceledException(string.Format("We have finished processing {0} items of the {1} items we where allowed to process", SessionSendAttempts, MaxSendAttempts.Value));
                    }

                    // Lock access to the queue
                    next = null;
                    lock (m_queueLock)
                    {
                        // Peek rather than Dequeue: Process removes the item itself, depending on
                        // the outcome.
                        next = m_queue.Peek();
                    }

                    // Invoke returns the Task<RestReply<T>> from Process as an object.
                    object task = m_processMethod.MakeGenericMethod(next.BodyType).Invoke(this, new object[] { next, m_workerCancellation.Token });

                    try
                    {
                        // Counted before the await, so attempts that fail or get requeued also
                        // count toward MaxSendAttempts.
                        SessionSendAttempts++;
                        Task tsk = task as Task;
                        await tsk.ConfigureAwait(false);
                        await next.OnCompleted(tsk).ConfigureAwait(false);
                    }
                    catch (TaskCanceledException) { }

                    // Saved after every item so storage matches the queue if the process ends
                    // unexpectedly.
                    await Serialize().ConfigureAwait(false);

                    if(HasQueuers)
                        m_workerCancellation.Token.ThrowIfCancellationRequested();
                }

                // exit
                Log.Debug("Worker exiting");
                // Cleared under the lock so the CheckRunning below can start a fresh worker.
                lock (m_workerTaskLock)
                {
                    m_workerTask = null;
                    m_workerCancellation = null;
                }
                // Picks up items enqueued after the loop found the queue empty.
                CheckRunning();
            }
            catch (OperationCanceledException) { }
            catch (Exception e)
            {
                Log.Error("Worker exiting becuase of {0}", e.ToString());
            } 

            Log.Debug("ProcessQueue finally Serialize");
            // Reached on normal exit and after a caught exception alike.
            await Serialize().ConfigureAwait(false);
        }
        #endregion

        #region Storage

        /// <summary>
        /// Copies the queue under the lock and writes the copy outside it, so enqueuing isn't
        /// blocked during storage I/O.
        /// </summary>
        private async Task Serialize()
        {
            if(m_storage != null)
            {
                Queue<Queuer> queue;
                lock (m_queueLock)
                    queue = m_queue == null ? null : new Queue<Queuer>(m_queue);
                await m_storage.Serialize(c_name, queue).ConfigureAwait(false);
            }
        }
        /// <summary>
        /// Loads the queue once; concurrent callers share the same loading task instead of each
        /// reading storage.
        /// </summary>
        private async Task ValidateQueue()
        {
            Task loadingTask;

            // ensures only one thread is doing this
            lock(m_queueLoadingLock)
            {
                // Lock order is loading lock, then queue lock, and RetrieveQueue takes only the
                // queue lock, so the two can't deadlock.
                lock (m_queueLock)
                {
                    // already been loaded
                    if (m_queue != null)
                        return;

                    if(m_queueLoadingTask == null)
                        m_queueLoadingTask = RetrieveQueue();

                    loadingTask = m_queueLoadingTask;
                }
            }

            // Awaited outside both locks because RetrieveQueue needs m_queueLock to store its
            // result.
            await loadingTask.ConfigureAwait(false);

            lock(m_queueLoadingLock)
                m_queueLoadingTask = null;
        }
        /// <summary>
        /// Reads the queue saved under this queue's name, falling back to a new empty queue.
        /// </summary>
        private async Task RetrieveQueue()
        {
            Queue<Queuer> queue;
            if (m_storage != null)
                queue = await m_storage.Retrieve(c_name).ConfigureAwait(false);
            else
                queue = null;

            lock (m_queueLock)
            {
                // An empty queue instead of null marks loading as done, so ValidateQueue won't
                // load again.
                if (queue == null)
                    m_queue = new Queue<Queuer>();
                else
                    m_queue = queue;
            }
        }
        #endregion
    }
}
