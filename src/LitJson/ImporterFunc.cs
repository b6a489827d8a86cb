/*
 * Delegates that convert an input value into an imported value, either untyped or generic.
 */
namespace LitJson
{
    internal delegate object ImporterFunc (object input);
    public delegate TValue ImporterFunc<TJson, TValue> (TJson input);
}
