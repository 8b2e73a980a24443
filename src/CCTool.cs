using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public static class CCTool
{
    // Height of the UI canvas in UI units; its width follows the screen's aspect.
    private const float UIReferenceHeight = 768f;

    private static readonly DateTime Epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

    public static Color Color255To1(int r, int g, int b, int a)
    {
        return new Color(r / 255f, g / 255f, b / 255f, a / 255f);
    }

    // Seconds since 1970 (UTC).
    public static int GetTime()
    {
        return (int)(DateTime.UtcNow - Epoch).TotalSeconds;
    }

    /// <summary>
    /// Screen point of a UI element's world position, through the UI camera.
    /// </summary>
    public static Vector3 GetUIToScreenPos(Vector3 uiWorldPos)
    {
        Camera camera = GameMainController.UICamera;
        if (camera == null)
        {
            return uiWorldPos;
        }
        return camera.WorldToScreenPoint(uiWorldPos);
    }

    /// <summary>
    /// World position on the UI plane under a screen point, through the UI camera. The UI plane is
    /// the one through the world origin, facing the camera.
    /// </summary>
    public static Vector3 GetScreenToUIWorldPos(Vector3 screenPos)
    {
        Camera camera = GameMainController.UICamera;
        if (camera == null)
        {
            return screenPos;
        }
        float depth = camera.WorldToScreenPoint(Vector3.zero).z;
        if (depth <= 0f)
        {
            depth = camera.nearClipPlane;
        }
        return camera.ScreenToWorldPoint(new Vector3(screenPos.x, screenPos.y, depth));
    }

    // Window size in UI units (1366 x 768 on a 1366 x 768 screen).
    public static Vector2 GetWindowSize()
    {
        return new Vector2(Screen.width * UIReferenceHeight / Screen.height, UIReferenceHeight);
    }

    /// <summary>
    /// Sprite from an image file on disk; null when the file is missing or unreadable.
    /// </summary>
    public static Sprite GetSprite(string filePath)
    {
        if (string.IsNullOrEmpty(filePath) || !File.Exists(filePath))
        {
            return null;
        }
        byte[] bytes = File.ReadAllBytes(filePath);
        Texture2D tex = new Texture2D(2, 2);
        if (!tex.LoadImage(bytes))
        {
            UnityEngine.Object.Destroy(tex);
            return null;
        }
        tex.name = Path.GetFileNameWithoutExtension(filePath);
        return tex.TextureToSprite();
    }

    // Shows the image file on the Image at the given size.
    public static void SetImageSprite(Image image, string filePath, Vector2 size)
    {
        if (image == null)
        {
            return;
        }
        Sprite sprite = GetSprite(filePath);
        if (sprite == null)
        {
            return;
        }
        image.sprite = sprite;
        image.rectTransform.sizeDelta = size;
    }

    public static void SetImageAlpha(this Image image, float alpha)
    {
        Color color = image.color;
        color.a = alpha;
        image.color = color;
    }

    public static Sprite TextureToSprite(this Texture2D tex)
    {
        if (tex == null)
        {
            return null;
        }
        Sprite sprite = Sprite.Create(tex, new Rect(0f, 0f, tex.width, tex.height), new Vector2(0.5f, 0.5f));
        sprite.name = tex.name;
        return sprite;
    }

    /// <summary>
    /// Destroys every child. They are detached first, so lookups in the same frame no longer find them.
    /// </summary>
    public static void RemoveAllChildren(this Transform trans)
    {
        for (int i = trans.childCount - 1; i >= 0; i--)
        {
            Transform child = trans.GetChild(i);
            child.SetParent(null, false);
            UnityEngine.Object.Destroy(child.gameObject);
        }
    }

    public static void RemoveAllChildren(this GameObject go)
    {
        go.transform.RemoveAllChildren();
    }

    /// <summary>
    /// Length in seconds of the named clip of the object's Animation (or Animator); 0 when missing.
    /// </summary>
    public static float GetAnimLength(GameObject go, string clipName)
    {
        Animation anim = go.GetComponent<Animation>();
        if (anim != null)
        {
            AnimationClip clip = anim.GetClip(clipName);
            if (clip != null)
            {
                return clip.length;
            }
        }
        Animator animator = go.GetComponent<Animator>();
        if (animator != null && animator.runtimeAnimatorController != null)
        {
            foreach (AnimationClip clip in animator.runtimeAnimatorController.animationClips)
            {
                if (clip != null && clip.name == clipName)
                {
                    return clip.length;
                }
            }
        }
        return 0f;
    }

    // Copies the layout of a grid info (padding, cell size, spacing).
    public static void SetInfo(this GridLayoutGroup grid, GridInfo info)
    {
        grid.padding = info.padding;
        grid.cellSize = info.cellSize;
        grid.spacing = info.spacing;
    }
}
