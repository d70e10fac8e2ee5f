/*
 * Holds a phone call as three strings: a key, dialogue and description. Each can be replaced after
 * construction, and the constructor always overwrites the empty starting values, storing null as
 * given.
 */
using UnityEngine;

public class PhoneCall
{
    private string _key = "";
    private string _dialogue = "";
    private string _description = "";

    public PhoneCall(string key, string dialogue, string description)
    {
        this._description = description;
        this._key = key;
        this._dialogue = dialogue;
    }

    public string GetDescription()
    {
        return _description;
    }

    public void SetDescription(string description)
    {
        _description = description;
    }

    public string GetDialogue()
    {
        return _dialogue;
    }

    public string GetKey()
    {
        return _key;
    }

    public void SetDialogue(string dialogue)
    {
        _dialogue = dialogue;
    }

    public void SetKey(string key)
    {
        _key = key;
    }
}
