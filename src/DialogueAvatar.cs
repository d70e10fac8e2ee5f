/*
 * Immutable description of which avatar a dialogue shows, its X and Y position, and whether it is
 * drawn greyed out, which defaults to false.
 */
using UnityEngine;

public class DialogueAvatar
{
    public string _avatarName { get; }
    public float _posX { get; }
    public float _posY { get; }
    public bool _greyedOut { get; }

    public DialogueAvatar(string avatarName, float posX, float posY, bool greyedOut = false)
    {
        _avatarName = avatarName;
        _posX = posX;
        _posY = posY;
        _greyedOut = greyedOut;
    }
}
