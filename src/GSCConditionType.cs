/// <summary>
/// Comparison kinds for a GSC condition: equal, minimum or maximum.
/// </summary>
public enum GSCConditionType
{
    equal,
    minimum,
    maximum
}
