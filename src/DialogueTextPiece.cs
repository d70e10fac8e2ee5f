using UnityEngine;

// each text fragment is then split into text pieces of various types which determine how our system in adding this text into the chat log
[System.Serializable]
public class DialogueTextPiece
{
    private TextPieceType _type;
    private string _text = "";

    public DialogueTextPiece(TextPieceType type, string text)
    {
        // Null or empty text is logged but stored anyway, so GetText still has to check it.
        if (string.IsNullOrEmpty(text))
        {
            Debug.Log("DialogueTextPiece::cTor called with empty text param.");
        }
        _text = text;
        _type = type;
        return;
    }

    public TextPieceType GetTextPieceType()
    {
        return _type;
    }

    public string GetText()
    {
        // Callers get "Error" instead of a null or empty string.
        if (string.IsNullOrEmpty(_text))
        {
            Debug.Log("DialogueTextPiece::GetText called with empty text member.");
            return "Error";
        }
        return _text;
    }
}
