using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Editor picker of string values; the editor's drawer lists what FillItems gives.
/// </summary>
public abstract class StringSelectAttribute : PropertyAttribute
{
    public abstract void FillItems(List<KeyValuePair<string, string>> items);
}
