/*
 * Kinds of text piece: plain text, helpful info or useless info, marked serializable.
 */
using System;
[System.Serializable]
public enum TextPieceType 
{
	text,
	infoHelpful,
	infoUseless
}
