/*
 * Carries an email, name and password for a registration request. It passes the registration
 * request type and callback to the base class, which registers the request for per-frame updates.
 */
using UnityEngine;




    public class RegistrationHttpRequest : HttpRequest
    {
        public string _name { get; }
        public string _password { get; }
        public string _email { get; }
        /// <summary>
        /// Null or empty arguments are only logged, and all three values are stored as given
        /// whatever the checks find.
        /// </summary>
        public RegistrationHttpRequest (System.Action<HttpRequest> callbackFunction, string email, string name, string password) : base (HttpRequestType.registration, callbackFunction)
        {
            if (string.IsNullOrEmpty(email))
            {
                Debug.Log("RegistrationHttpRequest::cTor called with null or empty email string.");
            }

            if (string.IsNullOrEmpty(name))
            {
                Debug.Log("RegistrationHttpRequest::cTor called with null or empty name string.");
            }

            if (string.IsNullOrEmpty(password))
            {
                Debug.Log("RegistrationHttpRequest::cTor called with null or empty password string.");
            }

            _email = email;
            _name = name;
            _password = password;
        }

    }
