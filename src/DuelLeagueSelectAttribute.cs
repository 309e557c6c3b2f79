/*
 * Fills an integer selection list from Tables.Leagues, pairing each array index with that league's
 * localized title, in array order.
 */
using System.Collections.Generic;

public class DuelLeagueSelectAttribute : IntSelectAttribute
{
    public override void FillItems(List<KeyValuePair<int, string>> items)
    {
        for(int i = 0; i < BravelandOnline.Core.Tables.Leagues.Length; ++i)
        {
            var entry = BravelandOnline.Core.Tables.Leagues[i];
            items.Add(new KeyValuePair<int, string>(i, entry.GetLocalizedTitle()));
        }
    }
}
