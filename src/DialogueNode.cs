/*
 * Holds one dialogue node: its IDs, its texts in order and its outgoing connections, which are
 * re-evaluated whenever they are read.
 */
using System.Collections.Generic;
using UnityEngine;

public class DialogueNode {
    private List<DialogueConnection> _connections;
    public int _nodeID {get;}
    public List<DialogueText> _texts {get;}
    public int _databaseID {get;}
    public DialogueNode(int nodeID, List<DialogueText> texts, List<DialogueConnection> connections, int databaseID){
        _nodeID = nodeID;
        _texts = texts;
        _connections = connections;
        _databaseID = databaseID;
    }

    /// <summary>
    /// Every call re-checks each connection's conditions and returns the stored list itself, not a
    /// copy.
    /// </summary>
    public List<DialogueConnection> GetConnections()
    {
        foreach(var con in _connections){
            con.CheckConditionsAndLockOrUnlock();
        }
        return _connections;
    }
}
