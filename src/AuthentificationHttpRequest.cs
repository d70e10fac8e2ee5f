/*
 * Carries a user name and password for an authentication request. The base constructor registers
 * it for per-frame updates, and empty values are only logged, never rejected, before both are
 * stored.
 */
using UnityEngine;

public class AuthentificationHttpRequest : HttpRequest
{

    public string _name { get; }
    public string _password { get; }
        
    public AuthentificationHttpRequest  (System.Action<HttpRequest> callbackFunction,string name, string password) : base (HttpRequestType.authentification, callbackFunction)
    {
        if(string.IsNullOrEmpty(name))
        {
            Debug.Log("AuthentificationRequest::cTor called with null or empty name string.");
        }

        if (string.IsNullOrEmpty(password))
        {
            Debug.Log("AuthentificationRequest::cTor called with null or empty password string.");
        }

        _name = name;
        _password = password;
    }
	

  
}
