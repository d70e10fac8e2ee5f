/*
 * Node kinds for SimpleJSON values; numbering starts at 1, so a zero-initialized value matches no
 * member.
 */
namespace SimpleJSON
{
    public enum JSONNodeType
    {
        Array = 1,
        Object = 2,
        String = 3,
        Number = 4,
        NullValue = 5,
        Boolean = 6,
        None = 7,
        Custom = 0xFF,
    }
}
