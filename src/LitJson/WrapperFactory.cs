/*
 * Parameterless delegate returning an IJsonWrapper, a factory signature for wrapper objects.
 */
namespace LitJson
{
    public delegate IJsonWrapper WrapperFactory ();
}
