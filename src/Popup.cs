using UnityEngine;

/// <summary>
/// Base of the game's popups: Configure opens one, Close destroys it.
/// </summary>
public class Popup : MonoBehaviour
{
    public PPOpacityController opacityController;

    public void Configure()
    {
        OnPreConfigure();
        OnConfigure();
    }

    protected virtual void OnPreConfigure() {}
    protected virtual void OnConfigure() {}
    protected virtual void OnDestroy() {}

    public void Close()
    {
        Destroy(gameObject);
    }

    protected void CloseHandler(PPButtonBase button)
    {
        Close();
    }
}
