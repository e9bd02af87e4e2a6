// Stand-in for the NativeGallery plugin, i.e. a phone's photo gallery (a device).
// The "gallery" is the setting TRUCKGAME_GALLERY_IMAGE: the path of the image the user picks
// (several paths, separated by the system's path-list separator, for a multiple pick). When it is
// not set the user cancelled, and the callback gets null. Images are decoded with
// Texture2D.LoadImage (PNG/JPEG).
using System;
using System.IO;
using NativeGalleryNamespace;
using UnityEngine;

public static class NativeGallery
{
    public delegate void MediaPickCallback(string path);
    public delegate void MediaPickMultipleCallback(string[] paths);

    private const string ImageSetting = "TRUCKGAME_GALLERY_IMAGE";

    // Hands the callback the picked image's path, or null when nothing is picked.
    public static Permission GetImageFromGallery(MediaPickCallback callback, string title = "", string mime = "image/*")
    {
        string[] picked = PickedPaths();
        callback?.Invoke(picked != null ? picked[0] : null);
        return Permission.Granted;
    }

    public static bool CanSelectMultipleFilesFromGallery()
    {
        return true;
    }

    // Hands the callback every picked image's path, or null when nothing is picked.
    public static Permission GetImagesFromGallery(MediaPickMultipleCallback callback, string title = "", string mime = "image/*")
    {
        callback?.Invoke(PickedPaths());
        return Permission.Granted;
    }

    // Decodes the image file into a new Texture2D, scaled down (aspect kept) so that neither side
    // exceeds maxSize when maxSize > 0. Null when the file can't be read or decoded. The other
    // flags are accepted for the call form: textures here are always readable and in one space.
    public static Texture2D LoadImageAtPath(string path, int maxSize = -1, bool markTextureNonReadable = true,
        bool generateMipmaps = true, bool linearColorSpace = false)
    {
        if (string.IsNullOrEmpty(path))
            return null;

        byte[] bytes;
        try
        {
            bytes = File.ReadAllBytes(path);
        }
        catch (Exception)
        {
            return null;
        }

        Texture2D texture = new Texture2D(2, 2);
        if (!texture.LoadImage(bytes))
            return null;

        int longest = Math.Max(texture.width, texture.height);
        if (maxSize <= 0 || longest <= maxSize)
            return texture;

        int w = Math.Max(1, texture.width * maxSize / longest);
        int h = Math.Max(1, texture.height * maxSize / longest);
        Color32[] source = texture.GetPixels32();
        Color32[] scaled = new Color32[w * h];
        for (int y = 0; y < h; y++)
            for (int x = 0; x < w; x++)
                scaled[y * w + x] = source[(y * texture.height / h) * texture.width + x * texture.width / w];

        Texture2D small = new Texture2D(w, h);
        small.SetPixels32(scaled);
        small.Apply();
        return small;
    }

    private static string[] PickedPaths()
    {
        string setting = Environment.GetEnvironmentVariable(ImageSetting);
        if (string.IsNullOrEmpty(setting))
            return null;
        string[] paths = setting.Split(Path.PathSeparator, StringSplitOptions.RemoveEmptyEntries);
        return paths.Length > 0 ? paths : null;
    }
}

namespace NativeGalleryNamespace
{
    // Whether the app may reach the gallery; the stand-in always may.
    public enum Permission { Denied = 0, Granted = 1, ShouldAsk = 2 }
}
