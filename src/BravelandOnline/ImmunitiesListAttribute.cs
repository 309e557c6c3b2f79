/*
 * Fills a string selection list with every key of Tables.CreatureImmunities, using each key as
 * both the value and the label.
 */
using System.Collections.Generic;
using BravelandOnline.Core;

namespace BravelandOnline {

public class ImmunitiesListAttribute : StringSelectAttribute
{
    public override void FillItems(List<KeyValuePair<string, string>> items)
    {
        foreach(var entry in Tables.CreatureImmunities.Keys)
        {
            items.Add(new KeyValuePair<string, string>(entry, entry));
        }
    }
}

} // namespace BravelandOnline
