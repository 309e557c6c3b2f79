using System.Collections.Generic;
using LitJson;
using UnityEngine;

namespace BravelandOnline.Core {
/// <summary>
/// The game's messages by key, from the Localization resource.
/// </summary>
public static class Localization {
    static readonly Dictionary<string, string> _messages = JsonMapper.ToObject<Dictionary<string, string>>(Resources.Load<TextAsset>("Localization").text);

    public static string GetMessage(string key) => _messages[key];
}
} // namespace BravelandOnline.Core
