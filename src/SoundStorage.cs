using UnityEngine;
using System.IO;
using System;

public static class SoundStorage
{
    public static string[] storage;

    public static string fileName = "Sound/SampleNames";

    private static StringReader file;

    public static void LoadSounds()
    {
        var pathAsset = Resources.Load(fileName, typeof(TextAsset)) as TextAsset;
        file = new StringReader(pathAsset.text);

        // One sample name per line; Windows line endings are read the same way.
        storage = pathAsset.text.Replace("\r", "").Split('\n');
    }
}
