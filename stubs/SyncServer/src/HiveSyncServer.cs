// Stand-in for the sync server (stubs/SyncServer): the HTTP side and the sessions.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using Fenrovo.CompactFramework.Synchronization.Core.Security;
using Fenrovo.CompactFramework.Synchronization.Protocol;
using Fenrovo.CompactFramework.Synchronization.Protocol.HiveSync;
using Fenrovo.CompactFramework.Synchronization.Protocol.HiveSync.Codecs.Binary;

namespace SyncServer
{
    /// <summary>
    /// A HiveSync server on 127.0.0.1. Each POST carries one binary message
    /// ("application/vnd.hivesync.bin; charset=..."), deflated when marked
    /// "Content-Encoding: deflate", and is answered in kind; a GET answers 200 so that a client can
    /// see the address is up, and a GET of /documents/NAME gives that file of the data folder's
    /// documents/ (the data links to it as {ServerUrl}documents/NAME). The first message of a
    /// session has an empty session id: when its
    /// user is known (SyncServer_Users) a session is opened and its address (the request path with
    /// ?session=ID) is sent back. A wrong user or password is answered 401, a session the server
    /// does not know 514, a protocol version other than 3.x 513.
    /// </summary>
    public class HiveSyncServer : IDisposable
    {
        public const string ContentType = "application/vnd.hivesync.bin";
        public const string ProtocolVersion = "3.1";
        private static readonly TimeSpan SessionTimeout = TimeSpan.FromHours(1);

        private readonly object _sync = new object();
        private readonly Dictionary<string, SyncSession> _sessions = new Dictionary<string, SyncSession>();
        private readonly SyncStore _store;
        private HttpListener _listener;
        private Task _loop;

        public HiveSyncServer(string dataFolder, string storePath, bool reset)
        {
            if (Data.CodePage == 0)
                Data.CodePage = 65001;
            _store = new SyncStore(dataFolder, storePath, reset);
        }

        public SyncStore Store
        {
            get { return _store; }
        }

        public int Port { get; private set; }

        /// <summary>The address a sync profile points at, e.g. http://127.0.0.1:8080/sync.aspx.</summary>
        public string Url
        {
            get { return string.Format("http://127.0.0.1:{0}/sync.aspx", Port); }
        }

        public Action<string> Log { get; set; }

        /// <summary>
        /// Listens on 127.0.0.1 at the port, or at a free one when the port is 0.
        /// </summary>
        public void Start(int port)
        {
            for (int attempt = 0; ; attempt++)
            {
                int chosen = port != 0 ? port : FreePort();
                HttpListener listener = new HttpListener();
                listener.Prefixes.Add(string.Format("http://127.0.0.1:{0}/", chosen));
                try
                {
                    listener.Start();
                }
                catch (HttpListenerException)
                {
                    listener.Close();
                    if (port != 0 || attempt >= 5)
                        throw;
                    continue;
                }
                _listener = listener;
                Port = chosen;
                _store.ServerUrl = string.Format("http://127.0.0.1:{0}/", chosen);
                break;
            }
            _loop = Task.Run(AcceptLoop);
        }

        private static int FreePort()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        private async Task AcceptLoop()
        {
            while (_listener != null && _listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = await _listener.GetContextAsync().ConfigureAwait(false);
                }
                catch (Exception)
                {
                    break;
                }
                _ = Task.Run(() => Serve(context));
            }
        }

        private void Serve(HttpListenerContext context)
        {
            HttpListenerResponse response = context.Response;
            try
            {
                if (context.Request.HttpMethod != "POST")
                {
                    if (context.Request.Url.AbsolutePath.StartsWith("/documents/", StringComparison.Ordinal))
                    {
                        string document = Path.Combine(_store.DataFolder, "documents", Path.GetFileName(context.Request.Url.AbsolutePath));
                        if (File.Exists(document))
                            Reply(response, 200, "application/octet-stream", File.ReadAllBytes(document), false);
                        else
                            Reply(response, 404, "text/plain", System.Text.Encoding.UTF8.GetBytes("No document " + context.Request.Url.AbsolutePath), false);
                        return;
                    }
                    Reply(response, 200, "text/plain; charset=utf-8", System.Text.Encoding.UTF8.GetBytes("HiveSync server stand-in: POST messages to " + Url + "\n"), false);
                    return;
                }

                byte[] body;
                using (MemoryStream ms = new MemoryStream())
                {
                    context.Request.InputStream.CopyTo(ms);
                    body = ms.ToArray();
                }
                bool deflated = string.Equals(context.Request.Headers["Content-Encoding"], "deflate", StringComparison.OrdinalIgnoreCase);
                string contentType = context.Request.ContentType ?? string.Empty;
                if (!contentType.StartsWith(ContentType, StringComparison.OrdinalIgnoreCase))
                {
                    Reply(response, 415, "text/plain", System.Text.Encoding.UTF8.GetBytes("Unsupported content type " + contentType), false);
                    return;
                }

                int codePage;
                Message request;
                try
                {
                    codePage = MessagePackager.GetCodePageFromContentType(contentType);
                    if (deflated)
                        body = HTTPTransport.Inflate(body);
                    request = (Message)new BinaryCodec(codePage).DecodeMessage(body);
                }
                catch (Exception e)
                {
                    Write("Bad request: " + e.Message);
                    Reply(response, 400, "text/plain", System.Text.Encoding.UTF8.GetBytes(e.Message), false);
                    return;
                }

                Message answer;
                lock (_sync)
                {
                    answer = Process(request, context.Request.Url.AbsolutePath, codePage);
                }

                byte[] bytes;
                using (MemoryStream ms = new MemoryStream())
                {
                    new BinaryCodec(codePage).WriteMessageToStream(answer, ms);
                    bytes = ms.ToArray();
                }
                if (deflated)
                    bytes = HTTPTransport.Deflate(bytes);
                Reply(response, 200, contentType, bytes, deflated);
            }
            catch (Exception e)
            {
                Write("Server error: " + e);
                try
                {
                    Reply(response, 500, "text/plain", System.Text.Encoding.UTF8.GetBytes(e.Message), false);
                }
                catch (Exception)
                {
                }
            }
        }

        private static void Reply(HttpListenerResponse response, int code, string contentType, byte[] body, bool deflated)
        {
            response.StatusCode = code;
            response.ContentType = contentType;
            if (deflated)
                response.Headers["Content-Encoding"] = "deflate";
            response.ContentLength64 = body.Length;
            response.OutputStream.Write(body, 0, body.Length);
            response.OutputStream.Close();
        }

        /// <summary>
        /// Answers one decoded message. Used by the HTTP side and open to a caller that has a
        /// message in hand.
        /// </summary>
        public Message Process(Message request, string path, int codePage)
        {
            SyncHeader header = request.Header;
            string sessionId = header.SyncSessionID ?? string.Empty;
            SyncSession session = null;
            short failure = 0;
            string reason = null;

            if (!IsSupported(header.ProtoVersion))
            {
                failure = StatusCode.PROTOCOL_VERSION_NOT_SUPPORTED;
                reason = "Protocol version " + header.ProtoVersion.Value + " is not supported (" + ProtocolVersion + ")";
            }
            else
            {
                User user = header.Cred == null ? null : header.Cred.getUser();
                if (user == null || !_store.CheckUser(user.Name, user.Password))
                {
                    failure = StatusCode.INVALID_CREDENTIALS;
                    reason = "Invalid user name or password";
                }
                else if (sessionId.Length == 0)
                {
                    session = OpenSession(header, user, codePage);
                }
                else if (!_sessions.TryGetValue(sessionId, out session) || session.DeviceId != (header.DeviceID ?? string.Empty))
                {
                    session = null;
                    failure = StatusCode.SESSION_ABORTED;
                    reason = "Unknown session " + sessionId;
                }
            }

            List<AbstractCommand> answers;
            if (session == null)
            {
                Write(string.Format("Refused {0} ({1}): {2}", header.DeviceID, failure, reason));
                answers = request.Body.Commands.Select(c => (AbstractCommand)new StatusCommand(c.CmdID, failure, reason)).ToList();
            }
            else
            {
                answers = session.Handle(request.Body.Commands);
                if (session.Done)
                    _sessions.Remove(session.Id);
            }
            if (answers.Count == 0)
                answers.Add(new StatusCommand(request.Body.Commands[0].CmdID, StatusCode.IN_PROGRESS, "In progress"));

            SyncHeader answerHeader = new SyncHeader(new Fenrovo.CompactFramework.Synchronization.Protocol.HiveSync.ProtocolVersion(ProtocolVersion),
                session != null ? session.Id : sessionId,
                header.MessageID,
                header.AppName,
                header.AppVer,
                session != null ? path + "?session=" + session.Id : null,
                0,
                null,
                null,
                "SyncServer 1.0",
                _store.ServerGuid,
                null,
                null);
            return new Message(answerHeader, new SyncBody(answers.ToArray(), session != null && session.Done));
        }

        private static bool IsSupported(Fenrovo.CompactFramework.Synchronization.Protocol.HiveSync.ProtocolVersion version)
        {
            return version != null && version.Value.Split('.')[0] == ProtocolVersion.Split('.')[0];
        }

        private SyncSession OpenSession(SyncHeader header, User user, int codePage)
        {
            DateTime now = DateTime.UtcNow;
            foreach (SyncSession old in _sessions.Values.Where(s => now - s.LastUsed > SessionTimeout).ToList())
                _sessions.Remove(old.Id);

            // The application name carries the exec command after a backslash (Taltedex\SendDb);
            // the platform carries the device's flags (SameApp: its database is new).
            string appName = header.AppName ?? string.Empty;
            string exec = null;
            int slash = appName.IndexOf('\\');
            if (slash >= 0)
            {
                exec = appName.Substring(slash + 1);
                appName = appName.Substring(0, slash);
            }
            string[] flags = (header.Platform ?? string.Empty).Split('\\');
            bool newDatabase = flags.Skip(1).Contains("SameApp");

            SyncSession session = new SyncSession(_store, Guid.NewGuid().ToString("N"), header.DeviceID, user.Name, appName, string.IsNullOrEmpty(exec) ? null : exec, newDatabase, codePage);
            session.Log = Log;
            _sessions[session.Id] = session;
            Write(string.Format("Session {0}: user {1}, device {2}, {3}{4}", session.Id.Substring(0, 8), user.Name, header.DeviceID, exec ?? "main sync", newDatabase ? ", new database" : string.Empty));
            return session;
        }

        private void Write(string line)
        {
            if (Log != null)
                Log(line);
        }

        public void Stop()
        {
            HttpListener listener = _listener;
            _listener = null;
            if (listener != null)
            {
                try
                {
                    listener.Stop();
                    listener.Close();
                }
                catch (ObjectDisposedException)
                {
                }
            }
            if (_loop != null)
            {
                try
                {
                    _loop.Wait(TimeSpan.FromSeconds(5));
                }
                catch (AggregateException)
                {
                }
                _loop = null;
            }
        }

        public void Dispose()
        {
            Stop();
            lock (_sync)
            {
                _store.Dispose();
            }
        }
    }
}
