using PPTech;
using UnityEngine;

namespace BravelandOnline {
/// <summary>
/// The loading overlay, kept across scenes; a scene hides it once it is ready.
/// </summary>
public class Loader : GlobalSingleton<Loader> {
    public bool isShown { get; private set; }

    public static void LoadLevel(string name) {
        current.isShown = true;
        Application.LoadLevel(name);
    }

    public static Loader FinishLoading() => current;

    public void Hide() => isShown = false;
}
} // namespace BravelandOnline
