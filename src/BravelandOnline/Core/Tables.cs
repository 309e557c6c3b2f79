using System.Collections.Generic;
using LitJson;
using UnityEngine;

namespace BravelandOnline.Core {
/// <summary>
/// The game's tables, from the Tables resource.
/// </summary>
public static class Tables {
    static readonly JsonData _data = JsonMapper.ToObject(Resources.Load<TextAsset>("Tables").text);

    public static readonly string[] allAmuletKind = Read<string[]>("allAmuletKind");
    public static readonly League[] Leagues = Read<League[]>("Leagues");
    // Each immunity with the effects it blocks.
    public static readonly Dictionary<string, string[]> CreatureImmunities = Read<Dictionary<string, string[]>>("CreatureImmunities");

    static T Read<T>(string key) => JsonMapper.ToObject<T>(_data[key].ToJson());
}

public class League {
    public string title; // a message key

    public string GetLocalizedTitle() => Localization.GetMessage(title);
}
} // namespace BravelandOnline.Core
