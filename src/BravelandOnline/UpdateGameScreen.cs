/*
 * A scene shown when the game can't go on, either because an update is available or because
 * loading failed. Start reads and resets the static status, shows the version, fits the background
 * to the camera, and waits for player data and textures before hiding the loader. For
 * UpdateAvailable the button opens the store page; any other status shows a cause message and
 * turns the button into a restart.
 */
using UnityEngine;
using System.Collections;
using BravelandOnline;
using BravelandOnline.Core;
using PPTech;

namespace BravelandOnline {
public class UpdateGameScreen : SingletonBehaviour<UpdateGameScreen> {
    public PPBackgroundArea background;

    public PPTextMesh versionLabel;
    public PPTextMesh label;

    public PPButtonBase button;
    public PPTextMesh buttonLabel;

    public const string sceneName = "update_game";

    /// <summary>
    /// Read once by Start, which then puts it back to UpdateAvailable, so a status set here applies
    /// to a single showing of the screen.
    /// </summary>
    public static UpdateGameScreenStatus status;

    public static void LaunchUpdate() {
        // The store app is tried first through the market: scheme; the web page opens only if
        // OpenUrl reports failure.
        if (PlatformUtilities.OpenUrl("market://details?id=" + GameConfig.appId)) return;
        PlatformUtilities.OpenUrl("https://play.google.com/store/apps/details?id=" + GameConfig.appId);
    }

    protected override void DoAwake() {
        // Starts game initialization when the screen opens before the player is loaded; Start
        // waits on isLoaded in either case.
        if (!GlobalSingleton<Player>.current.isLoaded) {
            LoaderScreen.InitializeGame();
        }
    }

    IEnumerator Start() {
        var status = UpdateGameScreen.status;
        UpdateGameScreen.status = UpdateGameScreenStatus.UpdateAvailable;

        versionLabel.text = GameConfig.GetVersionString();

        var loader = Loader.FinishLoading();

        ConfigureBackground(GetComponent<Camera>().orthographicSize);

        while(!GlobalSingleton<Player>.current.isLoaded) {
            yield return null;
        }

        yield return null;

        while(GlobalSingleton<PPTextureManager>.current.isLoading) {
            yield return null;
        }

        loader.Hide();

        if (status != UpdateGameScreenStatus.UpdateAvailable) {
            // ServerMaintenance maps to TechIssues and ExceededOffline to OfflineGame; any other
            // failure shows CantConnect when the network is unreachable and CantConnect2
            // otherwise.
            label.text = status == UpdateGameScreenStatus.ServerMaintenance ? Localization.GetMessage("UpdateGameScreen.TechIssues") : (status == UpdateGameScreenStatus.ExceededOffline ? Localization.GetMessage("UpdateGameScreen.OfflineGame") : (Application.internetReachability == NetworkReachability.NotReachable ? Localization.GetMessage("UpdateGameScreen.CantConnect") : Localization.GetMessage("UpdateGameScreen.CantConnect2")));
            button.Tap = OnRetryTap;
            buttonLabel.text = Localization.GetMessage("UpdateGameScreen.Again");
            yield break;
        }

        button.Tap = OnTap;
    }

    /// <summary>
    /// Makes the background one unit larger than the camera view on each side and crops its texture
    /// to the screen aspect, keeping the centre. For example, with aspect 2, a 1024x768 background
    /// (aspect 1.333) and orthographic size 5: scale is 0.667, uvArea (0, 0.167, 1, 0.667) drops a
    /// sixth of the height at top and bottom, and backgroundSize is 22 x 12.
    /// </summary>
    void ConfigureBackground(float newSize) {
        float aspect = GetComponent<Camera>().aspect;

        var size = background.size;
        float backgroundAspect = size.x / size.y;

        float backgroundHeight = 2 * newSize + 2;
        float backgroundWidth = 2 * aspect * newSize + 2;

        if (aspect > backgroundAspect) {
            var scale = backgroundAspect / aspect;
            background.uvArea = new Rect(0, 0.5f * (1 - scale), 1, scale);
        } else {
            var scale = aspect / backgroundAspect;
            background.uvArea = new Rect(0.5f * (1 - scale), 0, scale, 1);
        }

        background.backgroundSize = new Vector2(backgroundWidth, backgroundHeight);
    }

    void OnTap(PPButtonBase button) {
        LaunchUpdate();
    }

    void OnRetryTap(PPButtonBase button) {
        LoaderScreen.Restart();
    }
}

} // namespace BravelandOnline
