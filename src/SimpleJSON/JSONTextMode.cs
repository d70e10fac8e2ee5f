/*
 * The output formatting choice for SimpleJSON text: compact or indented.
 */
namespace SimpleJSON
{
    public enum JSONTextMode { Compact, Indent }
}
