/*
 * Writer position states, plus delegates that write an object to a JsonWriter, either untyped or
 * generic.
 */
namespace LitJson
{
    internal enum Condition
    {
        InArray,
        InObject,
        NotAProperty,
        Property,
        Value
    }

    internal delegate void ExporterFunc (object obj, JsonWriter writer);
    public delegate void ExporterFunc<T> (T obj, JsonWriter writer);
}
