/*
 * Callback shapes that convert one input value into another, in untyped internal and generic
 * public forms.
 */
namespace LitJson
{
	internal delegate object ImporterFunc (object input);
	public delegate TValue ImporterFunc<TJson, TValue> (TJson input);
}
