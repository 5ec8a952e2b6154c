// Stand-in for the HTTP library of namespace HTTP (UnityHTTP): a request sent in the background,
// which a coroutine waits for by yielding what Send returns.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using UnityEngine;

namespace HTTP
{
    public class Request
    {
        static readonly HttpClient s_client = new HttpClient();

        readonly string m_method;
        Task m_task;

        public Request(string method, string uri)
        {
            m_method = method;
            this.uri = new Uri(uri);
        }

        public Uri uri { get; private set; }
        public Headers headers = new Headers();
        public Response response { get; private set; }
        public Exception exception { get; private set; }

        /// <summary>0 until the request is sent, 1 once its body is sent.</summary>
        public float UploadProgress { get; private set; }

        public string Text { set { Bytes = Encoding.UTF8.GetBytes(value); } }
        public byte[] Bytes { get; set; }

        /// <summary>Starts the request; the returned instruction waits until the response or failure is in.</summary>
        public CustomYieldInstruction Send()
        {
            m_task = Run();
            return new WaitWhile(() => !m_task.IsCompleted);
        }

        /// <summary>Starts the request; the callback runs in a later frame, on the game's thread, once it is done.</summary>
        public void Send(Action<Request> callback)
        {
            var wait = Send();
            ResponseCallbackDispatcher.Instance.StartCoroutine(Deliver(wait, callback));
        }

        System.Collections.IEnumerator Deliver(CustomYieldInstruction wait, Action<Request> callback)
        {
            yield return wait;
            callback(this);
        }

        async Task Run()
        {
            try
            {
                var message = new HttpRequestMessage(new HttpMethod(m_method), uri);
                if (Bytes != null) message.Content = new ByteArrayContent(Bytes);
                foreach (var header in headers.All)
                    if (!message.Headers.TryAddWithoutValidation(header.Key, header.Value) && message.Content != null && header.Key != "Content-Length")
                        message.Content.Headers.TryAddWithoutValidation(header.Key, header.Value);
                using (var answer = await s_client.SendAsync(message).ConfigureAwait(false))
                {
                    UploadProgress = 1f;
                    var received = new Headers();
                    foreach (var header in answer.Headers.Concat(answer.Content.Headers)) received.Add(header.Key, string.Join(", ", header.Value));
                    response = new Response((int)answer.StatusCode, await answer.Content.ReadAsByteArrayAsync().ConfigureAwait(false), received);
                }
            }
            catch (Exception e)
            {
                exception = e;
            }
        }
    }

    public class Headers
    {
        internal readonly List<KeyValuePair<string, string>> All = new List<KeyValuePair<string, string>>();

        public void Add(string name, string value) { All.Add(new KeyValuePair<string, string>(name, value)); }

        /// <summary>Replaces every value of the named header with this one.</summary>
        public void Set(string name, string value)
        {
            All.RemoveAll(h => string.Equals(h.Key, name, StringComparison.OrdinalIgnoreCase));
            Add(name, value);
        }

        /// <summary>The first value of the named header (names match in any case), or null.</summary>
        public string Get(string name)
        {
            foreach (var header in All) if (string.Equals(header.Key, name, StringComparison.OrdinalIgnoreCase)) return header.Value;
            return null;
        }
    }
}

namespace HTTP
{
    /// <summary>Runs the callbacks of requests sent with a callback, on the game's thread, as the library's dispatcher does.</summary>
    public class ResponseCallbackDispatcher : MonoBehaviour
    {
        static ResponseCallbackDispatcher s_instance;

        internal static ResponseCallbackDispatcher Instance
        {
            get
            {
                if (s_instance == null)
                {
                    var go = new GameObject("HTTP.ResponseCallbackDispatcher");
                    DontDestroyOnLoad(go);
                    s_instance = go.AddComponent<ResponseCallbackDispatcher>();
                }
                return s_instance;
            }
        }
    }
}
