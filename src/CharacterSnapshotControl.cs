using System.IO;
using UnityEngine;

/// <summary>
/// Snapshots of the scenes, saved as PNG files under persistentDataPath/Snapshot: the wedding
/// book pictures (one per scene), the album icon of the bride's head, the player's gown designs
/// and the three cover shots. A shot reads the screen through the main camera
/// (CCLoad.GetScreenShotWithRect). Read and Write paths of a shot are the same file; Write also
/// makes its folder.
/// </summary>
public static class CharacterSnapshotControl
{
    private const string SnapshotFolder = "Snapshot";
    private const int HeadShotSize = 256;

    public static string SnapShotPath(SnapshotPath path, SnapShotPathModel model)
    {
        return GetPath(string.Format("snapshot_{0}.png", path.Get()), model);
    }

    public static string WeddingBookSnapPath(GameSceneID sceneID, SnapShotPathModel model)
    {
        return GetPath(string.Format("weddingbook_{0}.png", sceneID), model);
    }

    public static string PlayerDesignIconPath(int iconIndex, SnapShotPathModel model)
    {
        return GetPath(string.Format("playerdesign_{0}.png", iconIndex), model);
    }

    /// <summary>
    /// A square around the head as the camera sees it.
    /// </summary>
    public static void ShotHead(CCCharacterBody body, string path)
    {
        Camera cam = Camera.main;
        Vector2 centre = new Vector2(Screen.width * 0.5f, Screen.height * 0.5f);
        if (body != null && cam != null)
        {
            Transform head = body.m_HeadMeshRenderer != null ? body.m_HeadMeshRenderer.transform : body.transform;
            Vector3 screen = cam.WorldToScreenPoint(head.position);
            if (screen.z > 0f)
            {
                centre = new Vector2(screen.x, screen.y);
            }
        }
        float size = Mathf.Min(HeadShotSize, Mathf.Min(Screen.width, Screen.height));
        float x = Mathf.Clamp(centre.x - size * 0.5f, 0f, Screen.width - size);
        float y = Mathf.Clamp(centre.y - size * 0.5f, 0f, Screen.height - size);
        SaveAndRelease(CCLoad.GetScreenShotWithRect(new Rect(x, y, size, size), cam), path);
    }

    public static void ShotCakeScene()
    {
        ShotSceneToBook(GameSceneID.Cakedesign);
    }

    public static void ShotBrideDressScene()
    {
        ShotSceneToBook(GameSceneID.Dress_Bride);
    }

    public static void ShotGroomDressScene()
    {
        ShotSceneToBook(GameSceneID.Dress_Groom);
    }

    public static void ShotHairSalonScene()
    {
        ShotSceneToBook(GameSceneID.HairSalon);
    }

    public static void ShotSpaScene()
    {
        ShotSceneToBook(GameSceneID.Spa);
    }

    /// <summary>
    /// Keeps cover n (1..3) as taken, for SaveCoverShootScene.
    /// </summary>
    public static void ShotCoverShotScene(int index)
    {
        SaveAndRelease(ShotScreenSquare(), CoverShotPath(index, SnapShotPathModel.Write));
    }

    /// <summary>
    /// The chosen cover goes into the wedding book (shot now if it was never taken).
    /// </summary>
    public static void SaveCoverShootScene(int index)
    {
        string cover = CoverShotPath(index, SnapShotPathModel.Read);
        string book = WeddingBookSnapPath(GameSceneID.CoverShoot, SnapShotPathModel.Write);
        if (File.Exists(cover))
        {
            File.Copy(cover, book, true);
        }
        else
        {
            SaveAndRelease(ShotScreenSquare(), book);
        }
    }

    /// <summary>
    /// The design's icon at iconPath; the same picture is the wedding book's gown design page.
    /// </summary>
    public static void ShotGownDesignDress(string iconPath)
    {
        Texture2D tex = ShotScreenSquare();
        Save(tex, iconPath);
        SaveAndRelease(tex, WeddingBookSnapPath(GameSceneID.GownDesign, SnapShotPathModel.Write));
    }

    private static string CoverShotPath(int index, SnapShotPathModel model)
    {
        return GetPath(string.Format("covershoot_{0}.png", index), model);
    }

    private static void ShotSceneToBook(GameSceneID sceneID)
    {
        SaveAndRelease(ShotScreenSquare(), WeddingBookSnapPath(sceneID, SnapShotPathModel.Write));
    }

    /// <summary>
    /// The middle square of the screen, the height of the screen.
    /// </summary>
    private static Texture2D ShotScreenSquare()
    {
        float size = Mathf.Min(Screen.width, Screen.height);
        Rect rect = new Rect((Screen.width - size) * 0.5f, (Screen.height - size) * 0.5f, size, size);
        return CCLoad.GetScreenShotWithRect(rect, Camera.main);
    }

    private static void Save(Texture2D tex, string path)
    {
        if (tex == null || string.IsNullOrEmpty(path))
        {
            return;
        }
        string folder = Path.GetDirectoryName(path);
        if (!string.IsNullOrEmpty(folder))
        {
            Directory.CreateDirectory(folder);
        }
        File.WriteAllBytes(path, tex.EncodeToPNG());
    }

    private static void SaveAndRelease(Texture2D tex, string path)
    {
        Save(tex, path);
        if (tex != null)
        {
            Object.Destroy(tex);
        }
    }

    private static string GetPath(string fileName, SnapShotPathModel model)
    {
        string folder = Path.Combine(Application.persistentDataPath, SnapshotFolder);
        if (model == SnapShotPathModel.Write)
        {
            Directory.CreateDirectory(folder);
        }
        return Path.Combine(folder, fileName);
    }
}
