using UnityEngine;

/// <summary>
/// Varname holds the name of a field on each element, not the title text.
/// </summary>
public class ArrayElementTitleAttribute : PropertyAttribute
{
    public string Varname;

    /// <summary>
    /// Custom array element title.
    /// </summary>
    /// <param name="ElementTitleVar">Name of the field containing the title.</param>
    public ArrayElementTitleAttribute(string ElementTitleVar)
    {
        Varname = ElementTitleVar;
    }
}
