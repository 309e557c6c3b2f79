using System.IO;
using LitJson;
using PPTech;

namespace BravelandOnline.Core {
public enum RegisterType { None, VK }

// The player's data saved on the device; registerType is the sign-in kind.
public class PlayerCache {
    public string userId;
    public RegisterType registerType;
}

/// <summary>
/// The signed-in player; Load reads its cache from the save folder, a new player when there is none.
/// </summary>
public class Player : GlobalSingleton<Player> {
    public PlayerCache cache = new();
    public bool isLoaded { get; private set; }
    public string userId => cache.userId;
    public static string file => Path.Combine(PlatformUtilities.saveDataDirectory, "Player.json");

    public void Load() {
        cache = File.Exists(file) ? JsonMapper.ToObject<PlayerCache>(File.ReadAllText(file)) : new PlayerCache();
        isLoaded = true;
    }
}
} // namespace BravelandOnline.Core
