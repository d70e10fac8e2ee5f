/// <summary>
/// Kinds of HTTP request; unknown is first and is therefore the default value.
/// </summary>
public enum HttpRequestType
{
    unknown,
    registration,
    authentification
}
