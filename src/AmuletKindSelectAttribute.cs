/*
 * Fills an integer selection list from Tables.allAmuletKind, pairing each array index with that
 * entry's ToString text, in array order.
 */
using System.Collections.Generic;

public class AmuletKindSelectAttribute : IntSelectAttribute
{
    public override void FillItems(List<KeyValuePair<int, string>> items)
    {
        for(int i = 0; i < BravelandOnline.Core.Tables.allAmuletKind.Length; ++i)
        {
            var entry = BravelandOnline.Core.Tables.allAmuletKind[i];
            items.Add(new KeyValuePair<int, string>(i, entry.ToString()));
        }
    }
}
