// Stand-in for the device's photo album: a saved picture is copied into DataPath/Pictures.
using System;
using System.IO;
using UnityEngine;

namespace TabTale
{
    public static class PhotoAlbum
    {
        public static void SaveImage(string path, Action<bool> callback)
        {
            bool saved = File.Exists(path);
            if (saved)
            {
                string folder = EngineLoop.DataPath + "/Pictures";
                Directory.CreateDirectory(folder);
                File.Copy(path, Path.Combine(folder, Path.GetFileName(path)), true);
                Debug.Log("Photo album: saved " + Path.GetFileName(path));
            }
            if (callback != null)
            {
                callback(saved);
            }
        }
    }
}
