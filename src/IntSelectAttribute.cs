using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Editor picker of int values; the editor's drawer lists what FillItems gives.
/// </summary>
public abstract class IntSelectAttribute : PropertyAttribute
{
    public abstract void FillItems(List<KeyValuePair<int, string>> items);
}
