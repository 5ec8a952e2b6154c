// Stand-in for the game's backend (the host UserService sends to) and its image store: serves, on
// 127.0.0.1 only, the routes the game calls and keeps what is uploaded, in memory.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using Newtonsoft.Json;

/// <summary>
/// Routes: GET /noticeboard/latest (the newest picture posted to the noticeboard),
/// GET /image/auth/get_upload_url?contentType=&amp;auth_ticket= (a key and a signed upload link),
/// PUT the signed link (stores the bytes), GET /image/shared/&lt;key&gt;?auth_ticket= (whether the key is stored),
/// GET /images/&lt;key&gt; and /noticeboard/files/&lt;name&gt; (the stored bytes with their content type).
/// </summary>
public class GameServer : IDisposable
{
    class Stored
    {
        public byte[] Bytes;
        public string ContentType;
        public DateTime Modified;
    }

    readonly HttpListener m_listener = new HttpListener();
    readonly byte[] m_secret = Guid.NewGuid().ToByteArray();
    readonly ConcurrentDictionary<string, Stored> m_images = new ConcurrentDictionary<string, Stored>();
    readonly ConcurrentDictionary<string, Stored> m_notices = new ConcurrentDictionary<string, Stored>();

    /// <summary>Starts on a free port of 127.0.0.1.</summary>
    public GameServer()
    {
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        Port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        m_listener.Prefixes.Add(Address);
        m_listener.Start();
        m_listener.BeginGetContext(OnContext, null);
    }

    public int Port { get; private set; }

    /// <summary>The base address, ending in "/".</summary>
    public string Address { get { return "http://127.0.0.1:" + Port + "/"; } }

    /// <summary>Posts a picture to the noticeboard; the newest one is what /noticeboard/latest names.</summary>
    public void PostNotice(string name, byte[] bytes, string contentType)
    {
        m_notices[name] = new Stored { Bytes = bytes, ContentType = contentType, Modified = DateTime.UtcNow };
    }

    /// <summary>The bytes stored under an upload key, or null.</summary>
    public byte[] Image(string key)
    {
        Stored stored;
        return m_images.TryGetValue(key, out stored) ? stored.Bytes : null;
    }

    public void Dispose()
    {
        m_listener.Close();
    }

    void OnContext(IAsyncResult result)
    {
        HttpListenerContext context;
        try
        {
            context = m_listener.EndGetContext(result);
            m_listener.BeginGetContext(OnContext, null);
        }
        catch (Exception)
        {
            return;
        }
        try
        {
            Handle(context.Request, context.Response);
        }
        catch (Exception e)
        {
            Reply(context.Response, 500, "text/plain", Encoding.UTF8.GetBytes(e.Message));
        }
    }

    void Handle(HttpListenerRequest request, HttpListenerResponse response)
    {
        string path = "/" + request.Url.AbsolutePath.TrimStart('/');
        var query = request.QueryString;
        Stored stored;
        if (request.HttpMethod == "GET" && path == "/noticeboard/latest")
        {
            var latest = m_notices.OrderByDescending(n => n.Value.Modified).FirstOrDefault();
            if (latest.Key == null) { Reply(response, 404, "text/plain", new byte[0]); return; }
            Json(response, new Dictionary<string, object>
            {
                { "name", latest.Key }, { "url", Address + "noticeboard/files/" + Uri.EscapeDataString(latest.Key) },
                { "modified", latest.Value.Modified.ToString("o") }, { "token", Sign(latest.Key) },
                { "content_type", latest.Value.ContentType }, { "size", latest.Value.Bytes.Length },
            });
        }
        else if (request.HttpMethod == "GET" && path == "/image/auth/get_upload_url")
        {
            string type = query["contentType"];
            string extension = type == "image/png" ? "png" : type == "image/gif" ? "gif" : type == "image/jpeg" ? "jpg" : null;
            if (!Authorised(query) || extension == null) { Reply(response, extension == null ? 400 : 403, "text/plain", new byte[0]); return; }
            string key = Guid.NewGuid().ToString("N") + "." + extension;
            Json(response, new Dictionary<string, object>
            {
                { "signed_request", Address + "upload/" + key + "?type=" + Uri.EscapeDataString(type) + "&signature=" + Sign(key + type) },
                { "url", Address + "images/" + key }, { "key", key },
            });
        }
        else if (request.HttpMethod == "PUT" && path.StartsWith("/upload/"))
        {
            string key = path.Substring("/upload/".Length), type = query["type"];
            if (query["signature"] != Sign(key + type) || request.ContentType != type) { Reply(response, 403, "text/plain", new byte[0]); return; }
            var bytes = new MemoryStream();
            request.InputStream.CopyTo(bytes);
            m_images[key] = new Stored { Bytes = bytes.ToArray(), ContentType = type, Modified = DateTime.UtcNow };
            Reply(response, 200, "text/plain", new byte[0]);
        }
        else if (request.HttpMethod == "GET" && path.StartsWith("/image/shared/"))
        {
            if (!Authorised(query)) { Reply(response, 403, "text/plain", new byte[0]); return; }
            string key = path.Substring("/image/shared/".Length);
            bool exists = m_images.TryGetValue(key, out stored);
            Json(response, new Dictionary<string, object>
            {
                { "key", key }, { "exists", exists },
                { "metadata", exists ? new Dictionary<string, object> { { "content_type", stored.ContentType }, { "size", stored.Bytes.Length } } : null },
            });
        }
        else if (request.HttpMethod == "GET" && path.StartsWith("/images/") && m_images.TryGetValue(path.Substring(8), out stored))
            Reply(response, 200, stored.ContentType, stored.Bytes);
        else if (request.HttpMethod == "GET" && path.StartsWith("/noticeboard/files/") && m_notices.TryGetValue(Uri.UnescapeDataString(path.Substring(19)), out stored))
            Reply(response, 200, stored.ContentType, stored.Bytes);
        else
            Reply(response, 404, "text/plain", new byte[0]);
    }

    /// <summary>A request is the player's when it carries a Steam auth ticket (hex).</summary>
    static bool Authorised(System.Collections.Specialized.NameValueCollection query)
    {
        return Regex.IsMatch(query["auth_ticket"] ?? "", "^[0-9a-fA-F]+$");
    }

    string Sign(string text)
    {
        using (var hmac = new HMACSHA256(m_secret))
            return BitConverter.ToString(hmac.ComputeHash(Encoding.UTF8.GetBytes(text))).Replace("-", "").ToLowerInvariant();
    }

    static void Json(HttpListenerResponse response, object value)
    {
        Reply(response, 200, "application/json", Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(value)));
    }

    static void Reply(HttpListenerResponse response, int status, string contentType, byte[] body)
    {
        response.StatusCode = status;
        response.ContentType = contentType;
        response.ContentLength64 = body.Length;
        response.OutputStream.Write(body, 0, body.Length);
        response.Close();
    }
}
