/*
 * Reply objects set once through their constructors. The base holds a success flag, a message and
 * an error list, and the subclass adds one string payload, which NetworkManager takes as the
 * session token.
 */
using System.Collections.Generic;

public class GenericNetworkRequestReply {
    public bool _success { get; }
    public string _message { get; }
    public List<string> _errors { get; }

    public GenericNetworkRequestReply (bool success, string message, List<string> errors) {
        _success = success;
        _message = message;
        _errors = errors;
    }
}

public class SingleStringPayloadNetworkReply : GenericNetworkRequestReply {
    public string _payload { get; }

    public SingleStringPayloadNetworkReply (bool success, string message, List<string> errors, string payload) : base (success, message, errors) {
        _payload = payload;
    }
}
