/*
 * Turns JSON reply strings from network requests into reply objects, using SimpleJSON, with
 * top-level "success", "message" and "payload" fields. The public entry points check the string
 * and parse it, then hand the raw string to private helpers, each of which parses it again on its
 * own and reads one field. On bad input the public methods log and return null, while the helpers
 * fall back to false, null or an empty list. A reply's errors are read only when success is false,
 * from an "errors" string array inside an object payload.
 */
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;


public static class NetworkJsonParser
{
    /// <summary>
    /// Returns null only for empty or unparseable input. Otherwise it always builds a reply, even
    /// when "success" or "message" is missing, which then become false and null.
    /// </summary>
    public static GenericNetworkRequestReply ParseGenericNetworkRequestReply(string jsonData)
    {
        if (string.IsNullOrEmpty(jsonData))
        {
            Debug.Log("NetworkJsonParser::GenericNetworkRequestReply called with null or empty language data file");
            return null;
        }
        
        var nodeData = JSON.Parse(jsonData);
        if (nodeData.IsNull)
        {
            Debug.Log("NetworkJsonParser::GenericNetworkRequestReply called and received null or invalid JSON for data file.");
            return null;
        }
        
        bool success = ParseNetworReplySuccess(jsonData);
        string message = ParseNetworkReplyMessage(jsonData);
        // Starts as an empty list so that successful replies never carry a null errors list. It is
        // replaced only when success is false.
        List<string> errors = new List<string>();
        if (!success)
        {
            errors = ParseNetworkReplyErrors(jsonData);
        }

        return new GenericNetworkRequestReply(success, message, errors);
    }
    
    /// <summary>
    /// Reduces the payload to one string. An array gives its first element, an object gives the
    /// first value in key order that is a string, and a bare string is used as it is. Numbers,
    /// booleans and empty arrays or objects make the whole reply null.
    /// </summary>
    public static SingleStringPayloadNetworkReply ParseSingleStringPayloadNetworkReply(string jsonData)
    {
        if (string.IsNullOrEmpty(jsonData))
        {
            Debug.Log("NetworkJsonParser::SingleStringPayloadNetworkReply called with null or empty language data file");
            return null;
        }
        
        var nodeData = JSON.Parse(jsonData);
        if (nodeData.IsNull)
        {
            Debug.Log("NetworkJsonParser::SingleStringPayloadNetworkReply called and received null or invalid JSON for data file.");
            return null;
        }
        
        bool success = ParseNetworReplySuccess(jsonData);
        string message = ParseNetworkReplyMessage(jsonData);
        List<string> errors = new List<string>();
        if (!success)
        {
            errors = ParseNetworkReplyErrors(jsonData);
        }

        // Stays empty if an object payload has no string values, and in that case a reply is still
        // returned.
        string payloadString = "";
        
        var payloadNode = nodeData["payload"];
        // With SimpleJSON, indexing a missing key gives a node that compares equal to null, so
        // this check is how an absent "payload" is detected.
        if (payloadNode == null)
        {
            Debug.Log("NetworkJsonParser::SingleStringPayloadNetworkReply called and did not find payloadNode in json data.");
            return null;
        }

        if (payloadNode.IsArray)
        {
            var payloadArray = payloadNode.AsArray;
            // Extra elements are only logged. For ["t","u"] the result is "t".
            if (payloadArray.Count > 1)
            {
                Debug.Log("NetworkJsonParser::SingleStringPayloadNetworkReply called, found an array with a count > 1. It will only use the first entry");
            }
            else if (payloadArray.Count == 0)
            {
                Debug.Log("NetworkJsonParser::SingleStringPayloadNetworkReply called, found an array with a count 0. This shouldnt happen.");
                return null;
            }

            // Only index 0 is checked, so ["t"] works but [3,"t"] returns null. The object branch
            // below behaves differently and skips non-string values.
            var arrayNode = payloadArray[0];
            
            if (!arrayNode.IsString)
            {
                Debug.Log("NetworkJsonParser::SingleStringPayloadNetworkReply called and did find an entry in the payloadArray array that's not a string at index 0.");
                return null;
            }
            
            payloadString = (string)arrayNode;
            
        } else if (payloadNode.IsObject)
        {
            var payloadObject = payloadNode.AsObject;
            if (payloadObject.Count > 1)
            {
                Debug.Log("NetworkJsonParser::SingleStringPayloadNetworkReply called, found an object with a count > 1. It will only use the first entry");
            } else if (payloadObject.Count == 0)
            {
                Debug.Log("NetworkJsonParser::SingleStringPayloadNetworkReply called, found an object with a count 0. This shouldnt happen.");
                return null;
            }
            // For {"a":1,"b":"tok"} the key "a" is skipped and "tok" is taken. The break stops at
            // the first string, so any later keys are ignored.
            foreach (string key in payloadObject.Keys)
            {
                if (!payloadObject[key].IsString)
                {
                    Debug.Log("NetworkJsonParser::SingleStringPayloadNetworkReply called and did find an entry in the payloadObject array that's not a string at key " + key);
                    continue;
                }

                payloadString = (string) payloadObject[key];
                break;
            }
        }else if (payloadNode.IsString)
        {
            payloadString = (string)payloadNode;
        }
        else
        {
            Debug.Log("NetworkJsonParser::SingleStringPayloadNetworkReply called and did find payloadNode in data but it's neither an array nor an object.");
            return null;
        }
        
        return new SingleStringPayloadNetworkReply(success, message, errors, payloadString);
    }

    /// <summary>
    /// Gives the payload as an object for callers to read themselves, and returns null when it is
    /// missing or is an array, string or other type. Success and errors are not looked at.
    /// </summary>
    public static JSONObject GetPayloadObjectFromNetworReply(string jsonData)
    {
        if (string.IsNullOrEmpty(jsonData))
        {
            Debug.Log("NetworkJsonParser::GetPayloadObjectFromNetworReply called with null or empty language data file");
            return null;
        }
        
        var nodeData = JSON.Parse(jsonData);
        if (nodeData.IsNull)
        {
            Debug.Log("NetworkJsonParser::GetPayloadObjectFromNetworReply called and received null or invalid JSON for data file.");
            return null;
        }
        
        var payloadNode = nodeData["payload"];
        if (payloadNode == null)
        {
            Debug.Log("NetworkJsonParser::GetPayloadObjectFromNetworReply called and did not find payloadNode in json data.");
            return null;
        }

        if (payloadNode.IsObject)
        {
            return payloadNode.AsObject;
        }
        
        Debug.Log("NetworkJsonParser::GetPayloadObjectFromNetworReply found payload node but it's not an object.");
        return null;
    }

    /// <summary>
    /// Returns null for empty, invalid or missing input, and also when "message" is not a string,
    /// so a numeric message reads as null rather than as text.
    /// </summary>
    private static string ParseNetworkReplyMessage(string jsonData)
    {
        if (string.IsNullOrEmpty(jsonData))
        {
            Debug.Log("NetworkJsonParser::ParseNetworkReplyMessage called with null or empty language data file");
            return null;
        }
        
        var nodeData = JSON.Parse(jsonData);
        if (nodeData.IsNull)
        {
            Debug.Log("NetworkJsonParser::ParseNetworkReplyMessage called and received null or invalid JSON for data file.");
            return null;
        }

        var messageNode = nodeData["message"];
        if (messageNode == null)
        {
            Debug.Log("NetworkJsonParser::ParseNetworkRequestReply called and did not find messageNode in json data.");
            return null;
        }

        if (!messageNode.IsString)
        {
            Debug.Log("NetworkJsonParser::ParseNetworkRequestReply called and did find messageNode in json data that is not a string.");
            return null;
        }
        
        return (string)messageNode;
    }

    /// <summary>
    /// Any failure gives false, so a reply with no readable flag is treated as failed. Only a real
    /// JSON boolean counts, which means "success":"true" written as a string yields false.
    /// </summary>
    private static bool ParseNetworReplySuccess(string jsonData)
    {
        if (string.IsNullOrEmpty(jsonData))
        {
            Debug.Log("NetworkJsonParser::ParseNetworReplySuccess called with null or empty language data file");
            return false;
        }
        
        var nodeData = JSON.Parse(jsonData);
        if (nodeData.IsNull)
        {
            Debug.Log("NetworkJsonParser::ParseNetworReplySuccess called and received null or invalid JSON for data file.");
            return false;
        }

        var successNode = nodeData["success"];
        if (successNode == null)
        {
            Debug.Log("NetworkJsonParser::ParseNetworReplySuccess called and did not find successNode in json data.");
            return false;
        }

        if (!successNode.IsBoolean)
        {
            Debug.Log("NetworkJsonParser::ParseNetworReplySuccess called and did find successNode in json data that is not a bool.");
            return false;
        }
        
        return successNode.AsBool;
    }

    /// <summary>
    /// Expects the shape {"payload":{"errors":[...]}}. Every early exit returns the same empty list
    /// instead of null, so callers can iterate without a check.
    /// </summary>
    private static List<string> ParseNetworkReplyErrors(string jsonData)
    {
        Debug.Log("ParseNetworkReplyErrors json data: " + jsonData);
        List<string> ret = new List<string>();
        
        if (string.IsNullOrEmpty(jsonData))
        {
            Debug.Log("NetworkJsonParser::ParseNetworkReplyErrors called with null or empty language data file");
            return ret;
        }
        
        var nodeData = JSON.Parse(jsonData);
        if (nodeData.IsNull)
        {
            Debug.Log("NetworkJsonParser::ParseNetworkReplyErrors called and received null or invalid JSON for data file.");
            return ret;
        }

        var payloadNode = nodeData["payload"];
        if (payloadNode == null)
        {
            Debug.Log("NetworkJsonParser::ParseNetworkReplyErrors called and did not find payloadNode in json data.");
            return ret;
        }

        // A payload that is a plain array or a string cannot hold named errors, so it gives no
        // errors.
        if (!payloadNode.IsObject)
        {
            Debug.Log("NetworkJsonParser::ParseNetworkReplyErrors called and did find payloadNode in json data that is not an object.");
            return ret;
        }
        
        var errorsNode = payloadNode.AsObject["errors"];
        if (errorsNode == null)
        {
            Debug.Log("NetworkJsonParser::ParseNetworkReplyErrors called with success false but no errors node");
            return ret;
        }

        if (!errorsNode.IsArray)
        {
            Debug.Log("NetworkJsonParser::ParseNetworkReplyErrors called with success false but errors node that is not an array");
            return ret;
        }

        // Enumerating a SimpleJSON array yields key/value pairs, and only the value is used here.
        foreach (KeyValuePair<string, JSONNode> kvp in errorsNode.AsArray)
        {
            var entry = kvp.Value;
            
            // Entries that are not strings are dropped one by one rather than failing the list.
            // For ["a",3,"b"] the result is ["a","b"].
            if (!entry.IsString)
            {
                Debug.Log("NetworkJsonParser::ParseNetworkReplyErrors called with success false and found node in errors array that is not a string.");
                continue;
            }
            
            ret.Add((string)entry);
        }

        return ret;
    }
}
