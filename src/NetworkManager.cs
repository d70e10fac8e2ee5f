/*
 * Queues HTTP requests, turns each one into a Unity form POST and sends them from coroutines
 * started in Update. AddPostRequest stores a request under a free integer key and attaches the
 * built web request with the API-TOKEN header. When a send completes, the reply is checked for
 * server errors, and login or registration replies supply a session token. The request is then
 * finalized and removed. Once _oauthToken and _isLoggedIn are set, every later form also carries
 * session_token.
 */
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Networking;

public class NetworkManager : Singleton<NetworkManager> {
    private const string _salt = "YOUR_SALT_HERE";

    public bool _isLoggedIn { get; private set; }

    public string _serverUrl = "https://game-server.example/api";
    private string _apiToken = "YOUR_API_TOKEN_HERE";
    /// <summary>
    /// Holds the session token taken from the payload of a successful login or registration reply,
    /// and is sent as session_token while logged in.
    /// </summary>
    private string _oauthToken = "";

    /// <summary>
    /// An entry stays here from AddPostRequest until its coroutine finishes.
    /// </summary>
    Dictionary<int, HttpRequest> _pendingPostRequestsDictionary = new Dictionary<int, HttpRequest>();

    protected NetworkManager () {}

    void Awake () {
        _isLoggedIn = false;
    }

    void Start () {}

    void Update () {
        if (_pendingPostRequestsDictionary.Count > 0) {
            StartPendingRequests();
        }
    }

    public void AddPostRequest (HttpRequest request) {
        // Picks the smallest non-negative key not in use, so finished requests free their keys for
        // reuse. For example, with keys 0, 1 and 3 present the loop stops at 2.
        int key = 0;
        while (_pendingPostRequestsDictionary.ContainsKey(key)) {
            key++;
        }
        _pendingPostRequestsDictionary.Add(key, request);

        // The web request is built and attached right away, before Update can start the coroutine
        // that sends request._actualRequest.
        UnityWebRequest webRequest = CreateWebRequestForHttpRequest(request);
        webRequest.SetRequestHeader("API-TOKEN", _apiToken);
        request.SetActualRequest(webRequest);
    }

    UnityWebRequest CreateWebRequestForHttpRequest (HttpRequest request) {
        DownloadHandler handler = new DownloadHandlerBuffer();

        // Every form carries the device identifier and model, and the session token is added only
        // after a successful login or registration.
        Dictionary<string, string> formDictionary = new Dictionary<string, string>();
        formDictionary.Add("device_identifier", SystemInfo.deviceUniqueIdentifier);
        formDictionary.Add("device_model", SystemInfo.deviceModel);
        if (_isLoggedIn) {
            formDictionary.Add("session_token", _oauthToken);
        }

        switch (request._requestType) {
            case HttpRequestType.registration:
                string registrationUri = "/user/create";
                // The type tag and the object's class are checked separately, so a registration
                // tag on another class is logged and yields null.
                if (request as RegistrationHttpRequest != null) {
                    formDictionary.Add("name", (request as RegistrationHttpRequest)._name);
                    formDictionary.Add("email", (request as RegistrationHttpRequest)._email);
                    formDictionary.Add("password", (request as RegistrationHttpRequest)._password);
                }
                else {
                    Debug.Log("NetworkManager::CreateWebRequestForHttpRequest called with request type registration but with the request not being castable.");
                    return null;
                }
                // Posting a dictionary sends the fields form-encoded. The buffer handler keeps the
                // reply body so its text can be parsed after the send.
                UnityWebRequest registrationRequest = UnityWebRequest.Post(_serverUrl + registrationUri, formDictionary);
                registrationRequest.downloadHandler = handler;
                return registrationRequest;
            case HttpRequestType.authentification:
                string loginUri = "/user/login";
                if (request as AuthentificationHttpRequest != null) {
                    formDictionary.Add("name", (request as AuthentificationHttpRequest)._name);
                    formDictionary.Add ("password", (request as AuthentificationHttpRequest)._password);
                }
                else {
                    Debug.Log("NetworkManager::CreateWebRequestForHttpRequest called with request type authentification but with the request not being castable.");
                    return null;
                }
                UnityWebRequest loginRequest = UnityWebRequest.Post(_serverUrl + loginUri, formDictionary);
                loginRequest.downloadHandler = handler;
                return loginRequest;
            default:
                Debug.Log("NetworkManager::CreateWebRequestForHttpRequest called with unknown request type in Http Request: " + request._requestType.ToString());
                // Unknown types are flagged as an external error and get an empty request with no
                // URL.
                request._isExternalError = true;
                return new UnityWebRequest();
        }
    }

    /// <summary>
    /// Hashes the input plus the salt with SHA-512 and turns the 64-byte digest into 128 lowercase
    /// hex characters. That hex string is fed back in for 1000 rounds in all, and the last round's
    /// hex is returned.
    /// </summary>
    string EncryptString (string stringToEncrypt) {
        SHA512 sha512 = new SHA512Managed();
        for (int i = 0; i < 1000; i++) {
            sha512.ComputeHash(Encoding.ASCII.GetBytes(stringToEncrypt + _salt));
            byte[] stringBytes = sha512.Hash;
            StringBuilder stringBuilder = new StringBuilder();
            for (int j = 0; j < stringBytes.Length; j++) {
                stringBuilder.Append(stringBytes[j].ToString("x2"));
            }
            stringToEncrypt = stringBuilder.ToString();
        }
        return stringToEncrypt;
    }

    // Internal Logic

    void StartPendingRequests () {
        // Only requests not yet marked running get a coroutine, so later frames do not send a
        // request again.
        foreach (KeyValuePair <int, HttpRequest> pendingRequest in _pendingPostRequestsDictionary) {
            if (!pendingRequest.Value._isRunning) {
                StartCoroutine(StartPendingRequest(pendingRequest.Key, pendingRequest.Value));
            }
        }
    }

    IEnumerator StartPendingRequest (int key, HttpRequest request) {
        if (request._isRunning) {
            Debug.Log("NetworkManager::StartPendingRequest called with request with key " + key.ToString() + " that is already running.");
        }
        else {
            // Marked before yielding, because Update keeps walking the dictionary while the send
            // is in flight.
            request._isRunning = true;
            yield return request._actualRequest.SendWebRequest();
        }
        
        // Runs after the send completes, so the reply is checked and any session token stored
        // before FinalizeRequest is called.
        CheckAndHandleFinishedRequest(request);

        request.FinalizeRequest();
        _pendingPostRequestsDictionary.Remove(key);
    }

    void CheckAndHandleFinishedRequest (HttpRequest request) {
        if (CheckRequestForGenericServerErrors(request)) { return; }

        switch (request._requestType) {
            case HttpRequestType.registration:
                GetOAuthTokenFromLoginOrRegisterRequest(request);
                break;
            case HttpRequestType.authentification:
                GetOAuthTokenFromLoginOrRegisterRequest(request);
                break;
        }
    }

    /// <summary>
    /// Returns true to stop further handling when the request is not done, the reply does not
    /// parse, or the server reports failure. It returns false only for a done request whose parsed
    /// reply has success set.
    /// </summary>
    bool CheckRequestForGenericServerErrors (HttpRequest request) {
        if (request.IsDone()) {
            GenericNetworkRequestReply requestReply = NetworkJsonParser.ParseGenericNetworkRequestReply(request._actualRequest.downloadHandler.text);
            if (requestReply == null) {
                return true;
            }
            else if (!requestReply._success) {
                // A missing or invalid session token raises the session-token event, and the four
                // token-status messages all raise the app-token event. Any other message is logged
                // with its error list.
                switch (requestReply._message) {
                    case "noOrInvalidSessionToken":
                        Singleton<EventManager>.Instance.StartEvent(GameEvent.network_lackingSessionToken);
                        break;
                    case "tokenOutOfDate":
                        Singleton<EventManager>.Instance.StartEvent(GameEvent.network_lackingAppToken);
                        break;
                    case "tokenDeactivated":
                        Singleton<EventManager>.Instance.StartEvent(GameEvent.network_lackingAppToken);
                        break;
                    case "tokenNotFound":
                        Singleton<EventManager>.Instance.StartEvent(GameEvent.network_lackingAppToken);
                        break;
                    case "tokenNotSubmitted":
                        Singleton<EventManager>.Instance.StartEvent(GameEvent.network_lackingAppToken);
                        break;
                    default:
                        Debug.Log("NetworkManager::CheckRequestForGenericServerErrors called with an error message that's not expected: " + requestReply._message);
                        Debug.Log("Errors are:");
                        foreach (string error in requestReply._errors) {
                            Debug.Log(error);
                        }
                        break;
                }
                return true;
            }
        }
        else {
            Debug.Log("NetworkManager::CheckRequestForGenericServerErrors called with a request not being done.");
            return true;
        }

        return false;
    }

    void GetOAuthTokenFromLoginOrRegisterRequest (HttpRequest request) {
        if (request.IsDone()) {
            // The reply's payload string becomes the session token, while a null parse or an
            // unsuccessful reply leaves the login state unchanged.
            SingleStringPayloadNetworkReply requestReply = NetworkJsonParser.ParseSingleStringPayloadNetworkReply(request._actualRequest.downloadHandler.text);
            if (requestReply == null) {
                return;
            }
            else if (requestReply._success) {
                _oauthToken = requestReply._payload;
                _isLoggedIn = true;
            }
        }
    }
}
