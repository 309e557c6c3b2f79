/*
 * A string selection attribute whose FillItems leaves the given list unchanged.
 */
using System.Collections.Generic;

public class CreatureSwfSelectAttribute : StringSelectAttribute
{
    public override void FillItems(List<KeyValuePair<string, string>> items)
    {
    }
}
