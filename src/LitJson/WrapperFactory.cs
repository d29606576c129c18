/*
 * Delegate for parameterless functions that create and return an IJsonWrapper.
 */
namespace LitJson
{
    public delegate IJsonWrapper WrapperFactory ();
}
