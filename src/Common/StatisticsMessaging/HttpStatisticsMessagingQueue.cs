/*
 * Delivers statistics messages to a web server over HTTP. Send only enqueues into a blocking
 * collection. Start must be called to run one background thread, which takes messages in order and
 * hands each to Dispatch. Dispatch picks the endpoint from the message type and posts the message
 * as a JSON body. Stop closes the queue and waits for the thread to drain it. Network failures are
 * logged and reported as false, and no message is retried.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net;
using System.Reflection;
using System.Text;
using System.Threading;
using log4net;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Common.StatisticsMessaging
{
    /// <summary>
    /// Posts queued messages, one after another on a background thread, as JSON to
    /// &lt;statisticsUrl&gt;/&lt;kind&gt; (action, installapp, exception, activity, sysinfo).
    /// </summary>
    internal class HttpStatisticsMessagingQueue : IStatisticsMessagingQueue
    {
        /// <summary>
        /// Used as HttpWebRequest.Timeout, which limits GetRequestStream and GetResponse to 5
        /// seconds each.
        /// </summary>
        private const int RequestTimeoutMs = 5000;
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Enums such as Status are written as their names, not as numbers.
        /// </summary>
        private static readonly JsonSerializerSettings jsonSettings = new JsonSerializerSettings { Converters = { new StringEnumConverter() } };
        private readonly BlockingCollection<IStatisticsMessage> queue = new BlockingCollection<IStatisticsMessage>();
        private readonly string statisticsUrl;
        private Thread thread;

        public HttpStatisticsMessagingQueue(string statisticsUrl)
        {
            // Trailing slashes are trimmed so that a base ending in 'stats/' with the kind
            // 'action' gives 'stats/action' rather than a double slash.
            this.statisticsUrl = statisticsUrl?.TrimEnd('/');
        }

        public string Name => statisticsUrl;

        public void Start()
        {
            // The thread is a background thread, so it does not keep the process alive.
            // GetConsumingEnumerable blocks while the queue is empty, and ends only after
            // CompleteAdding, once every queued message has been taken.
            thread = new Thread(() =>
            {
                foreach (var message in queue.GetConsumingEnumerable())
                {
                    Dispatch(message);
                }
            }) { IsBackground = true, Name = "Statistics" };
            thread.Start();
        }

        /// <summary>
        /// Takes no more messages and waits up to timeout ms for the queued ones to be sent.
        /// </summary>
        public void Stop(int timeout)
        {
            queue.CompleteAdding();
            // Join returns after timeout ms even if messages remain, and a background thread ends
            // with the process. thread is null if Start was never called.
            thread?.Join(timeout);
        }

        public void Send(IStatisticsMessage message)
        {
            // Messages sent after Stop are dropped instead of being added to a completed
            // collection.
            if (!queue.IsAddingCompleted)
            {
                queue.Add(message);
            }
        }

        public bool Dispatch(IStatisticsMessage message)
        {
            switch (message)
            {
                case ActionMessage m: return SendAction(m);
                case InstallAppMessage m: return SendInstallApp(m);
                case ExceptionMessage m: return SendException(m);
                case ActivityMessage m: return SendActivity(m);
                case SysInfoMessage m: return SendSysInfo(m);
                // Any other message type is not sent, and the result is false.
                default: return false;
            }
        }

        public bool SendAction(ActionMessage message) => Post("action", message);
        public bool SendInstallApp(InstallAppMessage message) => Post("installapp", message);
        public bool SendException(ExceptionMessage message) => Post("exception", message);
        public bool SendActivity(ActivityMessage message) => Post("activity", message);
        public bool SendSysInfo(SysInfoMessage message) => Post("sysinfo", message);

        private bool Post(string kind, IStatisticsMessage message)
        {
            // The endpoint is the base URL plus the kind, for example kind 'sysinfo' posts to
            // <base>/sysinfo. The body is the message's JSON, encoded as UTF-8.
            return Post($"{statisticsUrl}/{kind}", "application/json", Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(message, jsonSettings)));
        }

        /// <summary>
        /// Also used directly by Statistics.SendFile. It returns true only when a response arrives,
        /// since GetResponse throws WebException for HTTP error statuses and the catch turns that
        /// into false.
        /// </summary>
        internal static bool Post(string url, string contentType, byte[] body)
        {
            try
            {
                var request = (HttpWebRequest)WebRequest.Create(url);
                request.Method = "POST";
                request.ContentType = contentType;
                request.Timeout = RequestTimeoutMs;
                // ContentLength has to be set before the request stream is opened.
                request.ContentLength = body.Length;
                using (Stream stream = request.GetRequestStream())
                {
                    stream.Write(body, 0, body.Length);
                }
                // The response is disposed at once, because only its arrival matters.
                using (request.GetResponse())
                {
                    return true;
                }
            }
            catch (Exception e)
            {
                log.Warn($"Can't send statistics to '{url}'. {e.Message}");
                return false;
            }
        }
    }
}
