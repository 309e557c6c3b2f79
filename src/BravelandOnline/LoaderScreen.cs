using BravelandOnline.Core;

namespace BravelandOnline {
/// <summary>
/// Starts the game's services: error reports carry the player's id, so the player comes first.
/// </summary>
public static class LoaderScreen {
    public static void InitializeGame() {
        Player.current.Load();
        _ = CrashManager.current;
    }

    public static void Restart() => Loader.LoadLevel("loader");
}
} // namespace BravelandOnline
