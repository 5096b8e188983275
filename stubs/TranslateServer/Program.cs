// Stand-in for the Baidu machine-translation web API (api.fanyi.baidu.com/api/trans/vip/translate).
// It checks requests as the real service would (fields, appid, MD5 sign) but cannot really
// translate: the "translation" is the source text prefixed with the target language code.
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace TranslateServer
{
    public class TranslateServer
    {
        private static readonly JsonSerializerOptions JsonOptions = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
        private readonly string appId;
        private readonly string secret;
        private TcpListener listener;

        public TranslateServer(string appId, string secret)
        {
            this.appId = appId;
            this.secret = secret;
        }

        public int Start(int port = 0)
        {
            listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            TcpListener current = listener;
            new Thread(() => AcceptLoop(current)) { IsBackground = true, Name = "TranslateServer" }.Start();
            return ((IPEndPoint)listener.LocalEndpoint).Port;
        }

        public void Stop()
        {
            listener?.Stop();
            listener = null;
        }

        private void AcceptLoop(TcpListener l)
        {
            while (true)
            {
                TcpClient client;
                try
                {
                    client = l.AcceptTcpClient();
                }
                catch (Exception)
                {
                    return; // Stop() was called
                }
                ThreadPool.QueueUserWorkItem(_ => Handle(client));
            }
        }

        private void Handle(TcpClient client)
        {
            using (client)
            {
                try
                {
                    NetworkStream stream = client.GetStream();
                    stream.ReadTimeout = 5000;
                    // Only the request line matters; headers are read and skipped, a GET has no body.
                    var reader = new StreamReader(stream, Encoding.UTF8);
                    // Only the query string of the request target is read, whatever the method, so
                    // fields sent in a POST body, which the Baidu service also accepts, go unseen
                    // here and such a request gets error 54000.
                    string[] parts = (reader.ReadLine() ?? "").Split(' ');
                    while (!string.IsNullOrEmpty(reader.ReadLine()))
                    {
                    }
                    int status = 400;
                    object body = parts.Length == 3 ? Answer(parts[1], out status) : new { error_code = "400", error_msg = "Bad Request" };
                    byte[] payload = JsonSerializer.SerializeToUtf8Bytes(body, body.GetType(), JsonOptions);
                    string reason = status == 200 ? "OK" : status == 404 ? "Not Found" : "Bad Request";
                    string header = $"HTTP/1.1 {status} {reason}\r\nContent-Type: application/json; charset=utf-8\r\n"
                        + $"Content-Length: {payload.Length}\r\nConnection: close\r\n\r\n";
                    stream.Write(Encoding.ASCII.GetBytes(header));
                    stream.Write(payload);
                }
                catch (Exception)
                {
                    // The client went away or timed out; nothing to answer.
                }
            }
        }

        private object Answer(string target, out int status)
        {
            status = 200;
            // Absolute form (proxy request): drop "scheme://authority" to get the origin form.
            int scheme = target.IndexOf("://", StringComparison.Ordinal);
            if (scheme >= 0)
            {
                int slash = target.IndexOf('/', scheme + 3);
                target = slash >= 0 ? target.Substring(slash) : "/";
            }
            int mark = target.IndexOf('?');
            string path = mark >= 0 ? target.Substring(0, mark) : target;
            if (path != "/api/trans/vip/translate")
            {
                status = 404;
                return new { error_code = "404", error_msg = "Not Found" };
            }
            var query = new Dictionary<string, string>();
            foreach (string pair in (mark >= 0 ? target.Substring(mark + 1) : "").Split('&', StringSplitOptions.RemoveEmptyEntries))
            {
                int eq = pair.IndexOf('=');
                string key = WebUtility.UrlDecode(eq >= 0 ? pair.Substring(0, eq) : pair);
                query[key] = WebUtility.UrlDecode(eq >= 0 ? pair.Substring(eq + 1) : "");
            }
            foreach (string field in new[] { "q", "from", "to", "appid", "salt", "sign" })
            {
                if (!query.TryGetValue(field, out string value) || string.IsNullOrEmpty(value))
                {
                    return new { error_code = "54000", error_msg = "PARAM_FROM_TO_OR_Q_EMPTY" };
                }
            }
            string q = query["q"];
            if (query["appid"] != appId)
            {
                return new { error_code = "52003", error_msg = "UNAUTHORIZED USER" };
            }
            string expected = Convert.ToHexStringLower(MD5.HashData(Encoding.UTF8.GetBytes(appId + q + query["salt"] + secret)));
            if (query["sign"] != expected)
            {
                return new { error_code = "54001", error_msg = "Invalid Sign" };
            }
            // One item covers all of q, unlike the Baidu service, which gives one trans_result
            // item per line of q; and with from=auto the reply echoes auto instead of a detected
            // language.
            var item = new { src = q, dst = "[" + query["to"] + "] " + q };
            return new { from = query["from"], to = query["to"], trans_result = new[] { item } };
        }

        public static void Main(string[] args)
        {
            int port = 8089;
            string appId = "", secret = "";
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                switch (args[i])
                {
                    case "--port": port = int.Parse(args[i + 1]); break;
                    case "--appid": appId = args[i + 1]; break;
                    case "--secret": secret = args[i + 1]; break;
                }
            }
            var server = new TranslateServer(appId, secret);
            int bound = server.Start(port);
            Console.WriteLine($"listening on 127.0.0.1:{bound}");
            var done = new ManualResetEventSlim();
            Console.CancelKeyPress += (s, e) => { e.Cancel = true; done.Set(); };
            // Stdin closing (EOF) also stops the server, so a parent process can end it cleanly.
            new Thread(() =>
            {
                while (Console.In.ReadLine() != null)
                {
                }
                done.Set();
            }) { IsBackground = true }.Start();
            done.Wait();
            server.Stop();
        }
    }
}
