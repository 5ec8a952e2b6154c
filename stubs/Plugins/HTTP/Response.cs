// Stand-in for the HTTP library of namespace HTTP (UnityHTTP): the response to a request.
using System.Text;

namespace HTTP
{
    public class Response
    {
        public Response(int status, byte[] bytes, Headers headers)
        {
            this.status = status;
            Bytes = bytes;
            this.headers = headers;
        }

        public Headers headers { get; private set; }

        public int status { get; private set; }
        public byte[] Bytes { get; private set; }
        public string Text { get { return Encoding.UTF8.GetString(Bytes); } }
    }
}
