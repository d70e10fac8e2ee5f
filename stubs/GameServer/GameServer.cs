// Stand-in for the game's server (not its code): POST /user/create (name, email, password) and
// /user/login (name, password) as form fields on 127.0.0.1, with the API-TOKEN header checked
// against its own setting. Users and session tokens are kept while it runs. Every answer is
// {"success", "message", "payload"}: a new session token on success, {"errors": [...]} on failure.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using System.Web;

public sealed class GameServer : IDisposable
{
    private readonly HttpListener _listener = new HttpListener();
    private readonly string _apiToken;
    // name -> (email, password)
    private readonly Dictionary<string, (string email, string password)> _users = new Dictionary<string, (string, string)>();
    private readonly HashSet<string> _sessionTokens = new HashSet<string>();

    public int Port { get; }
    public string Url { get { return "http://127.0.0.1:" + Port; } }

    private GameServer(int port, string apiToken)
    {
        Port = port;
        _apiToken = apiToken;
    }

    // Port 0 takes a free one.
    public static GameServer Start(int port, string apiToken)
    {
        if (port == 0)
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
        }
        GameServer server = new GameServer(port, apiToken);
        server._listener.Prefixes.Add(server.Url + "/");
        server._listener.Start();
        _ = server.Serve();
        return server;
    }

    public void Stop()
    {
        _listener.Close();
    }

    public void Dispose()
    {
        Stop();
    }

    // PORT and API_TOKEN from the arguments, else from GAME_SERVER_PORT and GAME_SERVER_API_TOKEN.
    public static int Main(string[] args)
    {
        string port = args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("GAME_SERVER_PORT");
        string apiToken = args.Length > 1 ? args[1] : Environment.GetEnvironmentVariable("GAME_SERVER_API_TOKEN");
        if (!int.TryParse(port, out int number) || string.IsNullOrEmpty(apiToken))
        {
            Console.Error.WriteLine("Usage: GameServer PORT API_TOKEN (or GAME_SERVER_PORT and GAME_SERVER_API_TOKEN)");
            return 1;
        }
        GameServer server = Start(number, apiToken);
        Console.WriteLine("Game server on " + server.Url);
        Thread.Sleep(Timeout.Infinite);
        return 0;
    }

    // One request at a time, so the users need no lock.
    private async Task Serve()
    {
        while (true)
        {
            HttpListenerContext context;
            try
            {
                context = await _listener.GetContextAsync();
            }
            catch (Exception e) when (e is HttpListenerException || e is ObjectDisposedException || e is InvalidOperationException)
            {
                return;
            }
            HttpListenerRequest request = context.Request;
            string path = request.Url.AbsolutePath;
            string reply;
            if (request.HttpMethod != "POST" || (path != "/user/create" && path != "/user/login"))
            {
                context.Response.StatusCode = 404;
                reply = Failure("notFound", request.HttpMethod + " " + path + " is not served");
            }
            else
            {
                using StreamReader reader = new StreamReader(request.InputStream, Encoding.UTF8);
                reply = Answer(path == "/user/create", request.Headers["API-TOKEN"], HttpUtility.ParseQueryString(reader.ReadToEnd()));
            }
            byte[] body = Encoding.UTF8.GetBytes(reply);
            context.Response.ContentType = "application/json";
            try
            {
                await context.Response.OutputStream.WriteAsync(body);
                context.Response.Close();
            }
            catch (Exception e) when (e is HttpListenerException || e is IOException || e is ObjectDisposedException)
            {
                // The game gave up on the request.
            }
        }
    }

    private string Answer(bool create, string apiToken, NameValueCollection form)
    {
        if (string.IsNullOrEmpty(apiToken))
        {
            return Failure("tokenNotSubmitted", "no API-TOKEN header");
        }
        if (apiToken != _apiToken)
        {
            return Failure("tokenNotFound", "unknown API-TOKEN");
        }
        string sessionToken = form["session_token"];
        if (sessionToken != null && !_sessionTokens.Contains(sessionToken))
        {
            return Failure("noOrInvalidSessionToken", "unknown session token");
        }
        string[] fields = create ? new[] { "name", "email", "password" } : new[] { "name", "password" };
        string[] empty = fields.Where(f => string.IsNullOrEmpty(form[f])).Select(f => f + " is empty").ToArray();
        if (empty.Length > 0)
        {
            return Failure("missingFields", empty);
        }
        string name = form["name"];
        if (create)
        {
            if (_users.ContainsKey(name))
            {
                return Failure("nameTaken", "the name " + name + " is taken");
            }
            _users[name] = (form["email"], form["password"]);
        }
        else if (!_users.TryGetValue(name, out var user) || user.password != form["password"])
        {
            return Failure("wrongNameOrPassword", "no user with this name and password");
        }
        string newToken = Convert.ToHexString(RandomNumberGenerator.GetBytes(16)).ToLowerInvariant();
        _sessionTokens.Add(newToken);
        return JsonSerializer.Serialize(new { success = true, message = create ? "userCreated" : "loggedIn", payload = newToken });
    }

    private static string Failure(string message, params string[] errors)
    {
        return JsonSerializer.Serialize(new { success = false, message = message, payload = new { errors = errors } });
    }
}
