// Stand-in for the Unity engine (not Unity's code): UnityWebRequest, handed on to
// System.Net.Http.HttpClient and run asynchronously, with its download handler, and SystemInfo.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class UnityWebRequest
    {
        private static readonly HttpClient _client = new HttpClient();

        private readonly object _lock = new object();
        private readonly CancellationTokenSource _cancel = new CancellationTokenSource();
        private readonly Dictionary<string, string> _headers = new Dictionary<string, string>();
        private readonly string _url;
        private readonly Dictionary<string, string> _form;
        private UnityWebRequestAsyncOperation _operation;
        private bool _isDone;
        private string _error;
        private long _responseCode;

        public UnityWebRequest()
        {
        }

        private UnityWebRequest(string url, Dictionary<string, string> form)
        {
            _url = url;
            _form = form;
            downloadHandler = new DownloadHandlerBuffer();
        }

        // A POST of the fields as an url-encoded form.
        public static UnityWebRequest Post(string uri, Dictionary<string, string> formFields)
        {
            return new UnityWebRequest(uri, formFields);
        }

        public DownloadHandler downloadHandler { get; set; }

        // Set from HttpClient's thread, so read under the lock.
        public bool isDone { get { lock (_lock) { return _isDone; } } }
        public string error { get { lock (_lock) { return _error; } } }
        public bool isNetworkError { get { lock (_lock) { return _error != null && _responseCode == 0; } } }
        public bool isHttpError { get { lock (_lock) { return _responseCode >= 400; } } }

        public void SetRequestHeader(string name, string value)
        {
            _headers[name] = value;
        }

        // Starts the request; the operation is done when the answer has come or the request failed.
        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            // A second call hands back the same operation and sends nothing more, unlike Unity,
            // which throws an InvalidOperationException when a request is sent twice.
            if (_operation == null)
            {
                _operation = new UnityWebRequestAsyncOperation();
                if (_url == null)
                {
                    Finish(0, null, "No URL");
                }
                else
                {
                    _ = Send();
                }
            }
            return _operation;
        }

        // Ends the request at once as failed.
        public void Abort()
        {
            if (Finish(0, null, "Request aborted"))
            {
                _cancel.Cancel();
            }
        }

        private async Task Send()
        {
            try
            {
                using HttpRequestMessage message = new HttpRequestMessage(HttpMethod.Post, _url);
                message.Content = new FormUrlEncodedContent(_form);
                foreach (KeyValuePair<string, string> header in _headers)
                {
                    message.Headers.TryAddWithoutValidation(header.Key, header.Value);
                }
                using HttpResponseMessage response = await _client.SendAsync(message, _cancel.Token);
                string text = await response.Content.ReadAsStringAsync(_cancel.Token);
                int code = (int)response.StatusCode;
                Finish(code, text, code >= 400 ? "HTTP/1.1 " + code + " " + response.ReasonPhrase : null);
            }
            catch (Exception e)
            {
                Finish(0, null, e is OperationCanceledException ? "Request aborted" : e.Message);
            }
        }

        // The first end counts; false if the request had already ended.
        private bool Finish(long responseCode, string text, string error)
        {
            lock (_lock)
            {
                if (_isDone)
                {
                    return false;
                }
                _responseCode = responseCode;
                _error = error;
                if (downloadHandler != null)
                {
                    downloadHandler._text = text ?? "";
                }
                _isDone = true;
                if (_operation != null)
                {
                    _operation.isDone = true;
                }
                return true;
            }
        }
    }

    // What a coroutine yields on: done when its request is.
    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        internal UnityWebRequestAsyncOperation()
        {
        }
    }

    public class DownloadHandler
    {
        internal string _text = "";

        public string text { get { return _text; } }
    }

    // Keeps the answer's body.
    public class DownloadHandlerBuffer : DownloadHandler
    {
    }
}

namespace UnityEngine
{
    // The machine's name and operating system.
    public static class SystemInfo
    {
        /// <summary>
        /// This stub returns the machine's network name, unlike Unity, which gives an identifier
        /// derived from the device's hardware, so two machines sharing a name would report the same
        /// value here.
        /// </summary>
        public static string deviceUniqueIdentifier { get { return Environment.MachineName; } }
        public static string deviceModel { get { return RuntimeInformation.OSDescription + " " + RuntimeInformation.OSArchitecture; } }
    }
}
