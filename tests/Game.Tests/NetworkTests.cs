/*
 * Tests the game's login and registration against a GameServer that each test starts. The server's
 * URL is passed through the NURSING_GAME_SERVER environment variable before the game sends
 * anything. That variable and the NetworkManager singleton belong to the whole process, so these
 * tests rely on the assembly-wide setting that turns off parallel runs. The checks read the log
 * for the server's replies and the events raised. They also read the manager's _isLoggedIn flag.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using Xunit;

// Registration and login as example/Play posts them, against the server stand-in started here on a
// free loopback port with the game's API token (NetworkManager's placeholder) as its setting.
public class NetworkTests : GameTest
{
    /// <summary>
    /// A server started with this token accepts the game's requests. Any other token makes it
    /// refuse them.
    /// </summary>
    private const string ApiToken = "YOUR_API_TOKEN_HERE";

    private static bool LoggedIn { get { return Singleton<NetworkManager>.Instance._isLoggedIn; } }

    private static GameServer StartServer(string apiToken)
    {
        // Port 0 lets the system pick a free port, which the server then reports in Url.
        GameServer server = GameServer.Start(0, apiToken);
        Environment.SetEnvironmentVariable("NURSING_GAME_SERVER", server.Url);
        return server;
    }

    [Fact]
    public void LoginKeepsTheSessionTokenAndRefusalsAreLoggedAndLeaveItOut()
    {
        using GameServer server = StartServer(ApiToken);
        // There is no account yet, so the server answers wrongNameOrPassword and the game stays
        // logged out.
        Run("login anna secret");
        Assert.False(LoggedIn);
        Assert.Contains("not expected: wrongNameOrPassword", Log);
        Run("register anna@ward.dk anna secret");
        Assert.True(LoggedIn);

        // Starts the game again on the same data folder while the server keeps the account
        // registered above.
        Host.Start(_dataPath);
        Run("register other@ward.dk anna other", "login anna wrong");
        Assert.False(LoggedIn);
        Assert.Contains("not expected: nameTaken", Log);
        Run("login anna secret", "login anna secret");
        Assert.True(LoggedIn);
        // The second login sent the kept session token, which the server knows; one callback a request.
        Assert.Equal(2, Regex.Matches(Log, "\"message\":\"loggedIn\"").Count);
        // There are six replies, one for each request: one login and one registration before the
        // restart, then one registration and three logins after it.
        Assert.Equal(6, Regex.Matches(Log, " reply: ").Count);
    }

    [Fact]
    public void TokenErrorsFromTheServerRaiseTheirEvents()
    {
        // The server is disposed at the end of each block, so the next block starts a fresh one
        // that knows nothing of the earlier sessions.
        using (StartServer("another token"))
        {
            Run("login anna secret");
        }
        Assert.Contains("Starting Event network_lackingAppToken", Log);
        using (StartServer(ApiToken))
        {
            Run("register anna@ward.dk anna secret");
        }
        // A restarted server knows no session token.
        using (StartServer(ApiToken))
        {
            Run("login anna secret");
        }
        Assert.Contains("\"message\":\"noOrInvalidSessionToken\"", Log);
        Assert.Contains("Starting Event network_lackingSessionToken", Log);
    }

    [Fact]
    public void ARequestWithoutAnswerIsAbortedAfter5SecondsAndReportedFailed()
    {
        // Takes the connection and never answers.
        TcpListener silent = new TcpListener(IPAddress.Loopback, 0);
        silent.Start();
        try
        {
            NetworkManager manager = Singleton<NetworkManager>.Instance;
            // Sets the URL on the manager directly, so the request goes to the silent listener
            // instead of a GameServer.
            manager._serverUrl = "http://127.0.0.1:" + ((IPEndPoint)silent.LocalEndpoint).Port;
            HttpRequest failed = null;
            manager.AddPostRequest(new AuthentificationHttpRequest(request => failed = request, "anna", "secret"));
            // After 4.9 s of play the callback has not run. By 5.1 s the request has been aborted
            // and the callback has received it.
            Host.Wait(4.9f);
            Assert.Null(failed);
            Host.Wait(0.2f);
            Assert.True(failed.IsError());
            Assert.Equal("Request aborted", failed._actualRequest.error);
            Assert.False(manager._isLoggedIn);
        }
        finally
        {
            silent.Stop();
        }
    }

    [Fact]
    public void EmptyFieldsAreLoggedAndTheRequestStillGoesOut()
    {
        using GameServer server = StartServer(ApiToken);
        // Registration is given no password, and the login is given neither a name nor a password.
        // Each constructor logs its empty fields, and the server lists them in its missingFields
        // reply.
        Run("register anna@ward.dk anna", "login");
        Assert.Contains("RegistrationHttpRequest::cTor called with null or empty password string.", Log);
        Assert.Contains("AuthentificationRequest::cTor called with null or empty name string.", Log);
        Assert.Contains("AuthentificationRequest::cTor called with null or empty password string.", Log);
        Assert.Contains("registration reply: {\"success\":false,\"message\":\"missingFields\",\"payload\":{\"errors\":[\"password is empty\"]}}", Log);
        Assert.Contains("{\"errors\":[\"name is empty\",\"password is empty\"]}", Log);
        Assert.False(LoggedIn);
    }
}
