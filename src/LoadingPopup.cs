using UnityEngine;

/// <summary>
/// Popup that shows a message while something loads; delay and time are the renderer's timing.
/// </summary>
public class LoadingPopup : Popup
{
    public string message { get; private set; }

    public static LoadingPopup Create(string message, float delay, float time)
    {
        var popup = new GameObject().AddComponent<LoadingPopup>();
        popup.message = message;
        popup.Configure();
        return popup;
    }
}
