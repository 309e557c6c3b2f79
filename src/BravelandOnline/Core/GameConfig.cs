using PPTech;

namespace BravelandOnline.Core {
/// <summary>
/// The game's settings: a placeholder store id, and the server on this machine.
/// </summary>
public static class GameConfig {
    public static string appId = "com.example.game";
    public static int serverId = 1;
    public static string serverUrl = "http://127.0.0.1:5080/";

    public static string GetVersionString() => "v" + PlatformUtilities.GetVersion();
}
} // namespace BravelandOnline.Core
