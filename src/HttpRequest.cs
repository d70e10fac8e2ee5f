/*
 * Base class for HTTP requests. The constructor registers the object with NonMonoBehaviorUpdater
 * so Update runs each frame, and the caller attaches a UnityWebRequest once through
 * SetActualRequest. FinalizeRequest invokes the stored callback and deregisters once the request
 * is done or has failed. Update accumulates elapsed time while the request runs and aborts it
 * after 5 seconds.
 */
using UnityEngine;
using UnityEngine.Networking;

// base class that all http requests derive from
public class HttpRequest : INonMonoBehaviorUpdateReceiver
{
    private float _timeSinceRequestStarted;
    private System.Action<HttpRequest> _callbackFunction;
    /// <summary>
    /// Set at most once; later SetActualRequest calls are logged and ignored.
    /// </summary>
    public UnityWebRequest _actualRequest { get; private set; }

    public HttpRequestType _requestType { get; }
    /// <summary>
    /// The timeout counter advances only while this is true; nothing in this class sets it to true.
    /// </summary>
    public bool _isRunning { get; set; }
    public bool _isExternalError { get; set; }

    public void SetActualRequest (UnityWebRequest request)
    {
        if(_actualRequest != null)
        {
            Debug.Log("HttpRequest::SetActualRequest called with request not being null.");
            return;
        }
        _actualRequest = request;
        // if we call this we may start to care about our request.
    }

    public HttpRequest (HttpRequestType type, System.Action<HttpRequest> callbackFunction)
    {
        _requestType = type;
        _callbackFunction = callbackFunction;
        Singleton<NonMonoBehaviorUpdater>.Instance.RegisterReceiver(this);    // register for updates
        _isRunning = false;
        _isExternalError = false;
    }

    ~HttpRequest()
    {

    }
    #region UpdateReceiverImplementation
    public void Update ()
    {
        if (_isRunning && !IsDone() && !IsError())
        {
            _timeSinceRequestStarted += Time.deltaTime;
        }

        // The counter grows only while the request is running, not done and not failed; e.g. at
        // about 60 frames per second it reaches 5 after roughly 300 frames. IsError is true when
        // no request is attached, so Abort is never reached without one.
        if (_timeSinceRequestStarted >= 5f && !IsError())
        {
            AbortRequest();
        }
    }
    #endregion

    public bool IsDone ()
    {
        if(_actualRequest == null)
        {
            Debug.Log("HttpRequest::IsDone called with no actual request.");
            return false;
        }
        return _actualRequest.isDone;
    }

    public bool IsError()
    {
        // An externally flagged error takes precedence over the state of the underlying request.
        if (_isExternalError)
        {
            return true;
        }

        if(_actualRequest == null)
        {
            Debug.Log("HttpRequest::IsError called with no actual request.");
            return true;
        }

        if (_actualRequest.isNetworkError)
        {
            Debug.Log("HttpRequest::IsError has network error: " + _actualRequest.error);
            return true;
        }

        if (_actualRequest.isHttpError)
        {
            // brief moment: instead of having the class that calls you notify you, you can also check when you are done if you had an error
            Debug.Log("HttpRequest::IsError has http error: " + _actualRequest.error);            
            return true;
        }

        return false;
    }

    public void FinalizeRequest()
    {
        // Being done or in error, including having no request attached, is enough. The callback
        // receives this object and runs before deregistration.
        if (!IsDone() && !IsError())
        {
            Debug.Log("HttpRequest::FinalizeRequest called without being done or error.");
            return;
        }

        _callbackFunction(this);
        Singleton<NonMonoBehaviorUpdater>.Instance.DeRegisterReceiver(this);        // unregister from updates
    }

    private void AbortRequest ()
    {
        _actualRequest.Abort();
    }

    
}
