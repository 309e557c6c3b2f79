/*
 * A notice screen about ending support for older Android versions. Like UpdateGameScreen, it shows
 * the version, fits the background and waits for player data and textures before hiding the
 * loader. It then sets the notice text, stores the InformOSUpdate preference and lets the button
 * load the loader scene.
 */
using UnityEngine;
using System.Collections;
using BravelandOnline;
using BravelandOnline.Core;
using PPTech;
using System.Globalization;

namespace BravelandOnline {
public class UpdateOsScreen : SingletonBehaviour<UpdateOsScreen> {
    public PPBackgroundArea background;

    public PPTextMesh versionLabel;
    public PPTextMesh updateLabel;

    public PPSpriteButton updateButton;

    Loader _loader;

    IEnumerator Start() {
        versionLabel.text = GameConfig.GetVersionString();

        _loader = Loader.FinishLoading();

        ConfigureBackground(GetComponent<Camera>().orthographicSize);

        while(!GlobalSingleton<Player>.current.isLoaded) {
            yield return null;
        }

        yield return null;

        while(GlobalSingleton<PPTextureManager>.current.isLoading) {
            yield return null;
        }

        _loader.Hide();

        // Formatting with the invariant culture keeps the dot in 4.1 on devices whose locale uses
        // a comma as the decimal separator.
        updateLabel.text = string.Format("Скоро поддержка Android\nверсии менее {0}\nбудет прекращена", 4.1.ToString("0.0", CultureInfo.InvariantCulture));

        // Saved at once so the flag persists even if the app is closed while this screen is
        // showing.
        PlayerPrefs.SetInt("InformOSUpdate", 1);
        PlayerPrefs.Save();

        updateButton.Tap = delegate{ Loader.LoadLevel("loader"); };
    }

    /// <summary>
    /// Uses the same cropping and sizing as UpdateGameScreen.ConfigureBackground.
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
}

} // namespace BravelandOnline
