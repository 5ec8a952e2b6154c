// Stand-in for the HTTP library of namespace HTTP (UnityHTTP): a request sent in the background,
// which a coroutine waits for by yielding what Send returns.
using System;
using System.Collections.Generic;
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

        public string Text { set { Bytes = Encoding.UTF8.GetBytes(value); } }
        public byte[] Bytes { get; set; }

        /// <summary>Starts the request; the returned instruction waits until the response or failure is in.</summary>
        public CustomYieldInstruction Send()
        {
            m_task = Run();
            return new WaitWhile(() => !m_task.IsCompleted);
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
                    response = new Response((int)answer.StatusCode, await answer.Content.ReadAsByteArrayAsync().ConfigureAwait(false));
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
    }
}
