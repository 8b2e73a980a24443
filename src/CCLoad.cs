using UnityEngine;
using UnityEngine.UI;

public static class CCLoad
{
    /// <summary>
    /// Instantiates the prefab under the parent with its local transform reset and returns its T.
    /// </summary>
    public static T Load<T>(string prefab, Transform parent) where T : Component
    {
        GameObject go = LoadGameObject(prefab, parent, true);
        return go != null ? go.GetComponent<T>() : null;
    }

    public static T LoadResource<T>(string prefab, Transform parent, bool resetTransform) where T : Component
    {
        GameObject go = LoadGameObject(prefab, parent, resetTransform);
        return go != null ? go.GetComponent<T>() : null;
    }

    public static T LoadResource<T>(string prefab, Vector3 position) where T : Component
    {
        GameObject go = LoadGameObject(prefab, position);
        return go != null ? go.GetComponent<T>() : null;
    }

    // A root object with the prefab's own transform.
    public static GameObject LoadGameObject(string prefab)
    {
        GameObject original = LoadPrefab(prefab);
        if (original == null)
        {
            return null;
        }
        GameObject go = Object.Instantiate(original);
        go.name = original.name;
        return go;
    }

    public static GameObject LoadGameObject(string prefab, Transform parent)
    {
        return LoadGameObject(prefab, parent, true);
    }

    /// <summary>
    /// Instantiates the prefab under the parent (a root when null). With resetTransform the local
    /// position, rotation and scale are reset; without it the prefab's own local values are kept.
    /// </summary>
    public static GameObject LoadGameObject(string prefab, Transform parent, bool resetTransform)
    {
        GameObject original = LoadPrefab(prefab);
        if (original == null)
        {
            return null;
        }
        GameObject go = parent != null ? Object.Instantiate(original, parent) : Object.Instantiate(original);
        go.name = original.name;
        if (resetTransform)
        {
            go.transform.localPosition = Vector3.zero;
            go.transform.localRotation = Quaternion.identity;
            go.transform.localScale = Vector3.one;
        }
        return go;
    }

    // A root object at the world position.
    public static GameObject LoadGameObject(string prefab, Vector3 position)
    {
        GameObject go = LoadGameObject(prefab);
        if (go != null)
        {
            go.transform.position = position;
        }
        return go;
    }

    // Under the parent with its local transform reset, at the local position.
    public static GameObject LoadGameObject(string prefab, Transform parent, Vector3 localPosition)
    {
        GameObject go = LoadGameObject(prefab, parent, true);
        if (go != null)
        {
            go.transform.localPosition = localPosition;
        }
        return go;
    }

    public static Sprite LoadSprite(string name)
    {
        Sprite sprite = Resources.Load<Sprite>(name);
        if (sprite == null)
        {
            Debug.LogError("CCLoad: no sprite " + name);
        }
        return sprite;
    }

    public static void SetSprite(this Image image, string path, bool nativeSize)
    {
        if (image == null)
        {
            return;
        }
        image.sprite = LoadSprite(path);
        if (nativeSize)
        {
            image.SetNativeSize();
        }
    }

    /// <summary>
    /// Reads the screen rect into a new texture. With a camera, that camera alone is drawn first.
    /// Call at the end of a frame.
    /// </summary>
    public static Texture2D GetScreenShotWithRect(Rect rect, Camera camera = null, TextureFormat format = TextureFormat.RGB24)
    {
        int width = Mathf.Max(1, (int)rect.width);
        int height = Mathf.Max(1, (int)rect.height);
        Texture2D tex = new Texture2D(width, height, format, false);
        RenderTexture target = null;
        RenderTexture lastActive = RenderTexture.active;
        if (camera != null)
        {
            target = RenderTexture.GetTemporary(Screen.width, Screen.height, 24);
            RenderTexture lastTarget = camera.targetTexture;
            camera.targetTexture = target;
            camera.Render();
            camera.targetTexture = lastTarget;
            RenderTexture.active = target;
        }
        tex.ReadPixels(new Rect(rect.x, rect.y, width, height), 0, 0);
        tex.Apply();
        if (target != null)
        {
            RenderTexture.active = lastActive;
            RenderTexture.ReleaseTemporary(target);
        }
        return tex;
    }

    /// <summary>
    /// The whole screen scaled to the given width, keeping the screen's aspect.
    /// </summary>
    public static Texture2D GetScreenShotWithWidth(int width, Camera camera, TextureFormat format)
    {
        Texture2D full = GetScreenShotWithRect(new Rect(0f, 0f, Screen.width, Screen.height), camera, format);
        int height = Mathf.Max(1, Mathf.RoundToInt((float)width * Screen.height / Screen.width));
        if (full.width == width && full.height == height)
        {
            return full;
        }
        Color32[] src = full.GetPixels32();
        Color32[] dst = new Color32[width * height];
        for (int y = 0; y < height; y++)
        {
            int sy = Mathf.Min(full.height - 1, y * full.height / height);
            for (int x = 0; x < width; x++)
            {
                int sx = Mathf.Min(full.width - 1, x * full.width / width);
                dst[y * width + x] = src[sy * full.width + sx];
            }
        }
        Texture2D tex = new Texture2D(width, height, format, false);
        tex.SetPixels32(dst);
        tex.Apply();
        Object.Destroy(full);
        return tex;
    }

    private static GameObject LoadPrefab(string prefab)
    {
        GameObject original = Resources.Load<GameObject>(prefab);
        if (original == null)
        {
            Debug.LogError("CCLoad: no prefab " + prefab);
        }
        return original;
    }
}
