/*
 * Marks whether a SimpleJSON container is an array or an object.
 */
namespace SimpleJSON
{
    public enum JSONContainerType { Array, Object }
}
