// Stand-in for PPTech, the game's graphics framework, not served anywhere: its widgets draw nothing
// and keep what the game sets; its helpers do their real work.
using System;
using System.Collections.Generic;
using System.Text;
using LitJson;
using UnityEngine;

public class SingletonBehaviour<T> : MonoBehaviour where T : SingletonBehaviour<T> {
    public static T current { get; private set; }
    void Awake() {
        current = (T)this;
        DoAwake();
    }

    protected virtual void DoAwake() {}

    void OnDestroy() {
        if (current == this) current = null;
    }
}

public class PPTextMesh : MonoBehaviour {
    public string text;
}

public class PPButtonBase : MonoBehaviour {
    public Action<PPButtonBase> Tap;
    public bool IsEnabled = true;
    public int Index;
}

public class PPSpriteButton : PPButtonBase {}

public class PPBackgroundArea : MonoBehaviour {
    public Vector2 size, backgroundSize;
    public Rect uvArea;
    public PPInstanceMaterial material;

    public void SetMaterial(PPInstanceMaterial material) => this.material = material;
}

public class PPOpacityController : MonoBehaviour {
    public PPOpacityController opacityController;
}

public enum PPTextureStorage { Temporarily }
public enum PPTextureLoadingMode { Async }

public class PPInstanceMaterial {
    public readonly Dictionary<string, string> textures = new();

    public PPInstanceMaterial(Shader shader) {}

    public void SetTexture(string name, string url, PPTextureStorage storage, PPTextureLoadingMode mode) => textures[name] = url;

    public void Release() {} // no texture is loaded here
}

public class PPGraphicsCore : PPTech.Singleton<PPGraphicsCore> {
    public bool isRetina;
}

public class PPTextureManager : PPTech.GlobalSingleton<PPTextureManager> {
    public bool isLoading;
}

public class PPDefaultFontConfiguration : MonoBehaviour {}

namespace PPTech {
public class Singleton<T> where T : Singleton<T>, new() {
    static T _current;

    public static T current {
        get {
            if (_current == null) (_current = new T()).DoAwake();
            return _current;
        }
        set => _current = value;
    }

    protected virtual void DoAwake() {}
}

public class GlobalSingleton<T> : SingletonBehaviour<T> where T : GlobalSingleton<T>, new() {
    public static new T current => SingletonBehaviour<T>.current ?? new GameObject().AddComponent<T>();
}

public static class PlatformUtilities {
    public static readonly List<string> openedUrls = new();

    public static string saveDataDirectory => Application.persistentDataPath;

    public static string GetVersion() => typeof(PlatformUtilities).Assembly.GetName().Version.ToString(3);

    // This machine has a browser and no store app.
    public static bool OpenUrl(string url) {
        openedUrls.Add(url);
        return url.StartsWith("http");
    }
}

public static class Utilities {
    public static readonly Encoding UTF8Encoding = new UTF8Encoding(false);

    public static void AttachTo(this Transform transform, Transform parent, Vector3 localPosition) {
        transform.parent = parent;
        transform.localPosition = localPosition;
    }
}

public class JObject : Dictionary<string, object> {
    public string ToJson() => JsonMapper.ToJson(this);
}
} // namespace PPTech
