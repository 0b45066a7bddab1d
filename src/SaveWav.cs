/*
 * Writes an AudioClip as a 16-bit PCM WAV file in a Music folder on device storage. A coroutine
 * converts the data in chunks of 2048 samples and updates a static progress value, yielding now
 * and then so the UI can draw. A header with zero lengths is written first and overwritten with
 * real sizes at the end. A status panel is shown during the save and closed half a second after it
 * finishes.
 */
using System;
using System.Collections;
using System.IO;
using UnityEngine;

public class SaveWav : MonoBehaviour {
    // Constant, size of wav file header
    private  const int headerSize = 44;

    // Constant, size of buffer for recording audio data
    private  const int bufferSize = 2048;

    public GameObject savePanel;
    public static float progress = 0f;

    private FileStream fileStream;

    //save clip to Music dir
    public void Save(AudioClip clip)
    {
        savePanel.SetActive(true);
        savePanel.transform.GetChild(0).GetChild(0).GetComponent<UILabel>().text = "正在保存…";
        string filename = string.Empty;
        try
        {
            // filename starts empty, so the check always passes and the name comes from the
            // current time with a "rec_" prefix.
            if (!filename.ToLower().EndsWith(".wav"))
            {
                filename += DateTime.Now.ToString("rec_MM-dd-yy_hh-mm-ss") + ".wav";
            }
            StartCoroutine(SaveAudioFileRoutine(clip, CombinePath(filename)));
        }
        catch { }
    }

    private string CombinePath(string path)
    {
        string androidMemoryCardPath = GetAndroidMemoryCardPath();
        // E.g. "/sdcard/" gives "/sdcard/Music/rec_....wav"; with no card root the path becomes
        // relative "Music/...".
        path = Path.Combine(androidMemoryCardPath + "Music/", path);
        return path;
    }

    private string GetAndroidMemoryCardPath()
    {
        // Roots are tried in this order and the first that exists is used.
        if (Directory.Exists("/storage/extSdCard/"))
            return "/storage/extSdCard/";
        if (Directory.Exists("/storage/sdcard0/"))
            return "/storage/sdcard0/";
        if (Directory.Exists("/sdcard/"))
            return "/sdcard/";
        else
            return string.Empty;
    }

    // Writes all wav file data to the given path

    private IEnumerator SaveAudioFileRoutine(AudioClip clip, string path)
    {
        // The rate must be set before the first WriteHeader, because the header reads it.
        pintOutputRate = clip.frequency;

        try
        {
            fileStream = new FileStream(path, FileMode.Create);
            // The placeholder reserves the 44 header bytes so sample data starts after them.
            WriteHeader(0);
        }
        catch (Exception e)
        {
            Debug.LogException(e);
            CloseSavePanel();
            yield break;
        }

        int position = 0;

        // Counts interleaved samples, e.g. a 1-second stereo clip at 44100 Hz gives 88200.
        int total = clip.samples * clip.channels;
        while (position < total)
        {
            float[] buffer;
            // The last chunk is shorter, e.g. total 5000 gives chunks of 2048, 2048 and 904.
            if (position > total - bufferSize)
                buffer = new float[total - position];
            else
                buffer = new float[bufferSize];
            // GetData takes its offset in frames, so position is divided by the channel count.
            clip.GetData(buffer, position / clip.channels);
            ConvertAndWrite(buffer);
            // position advances by the full chunk size even after the short last chunk, which
            // pushes it past total and ends the loop.
            position += bufferSize;

            // Yields only when the per-mille done is a multiple of 20, e.g. with total 204800 each
            // chunk adds 10 per mille, so it yields on every second chunk.
            if ((int)(1000f * position / total) % 20 == 0)
            {
                // Progress runs 20 chunks ahead and is clamped, e.g. position 20480 of 204800
                // gives 100 * (40960 + 20480) / 204800 = 30.
                progress = Mathf.Clamp((float)(100 * (20 * bufferSize + position)) / total, 0f, 100f);
                yield return null;
            }
        }

        // The length includes the header; WriteHeader subtracts 8 and 44 from it.
        long fileSize = fileStream.Length;
        fileStream.Position = 0;
        WriteHeader(fileSize);

        if (fileStream != null){
            fileStream.Close();}

        SaveComplete(path);
    }

    public void SaveComplete(String path)
    {
        savePanel.transform.GetChild(0).GetChild(0).GetComponent<UILabel>().text = "文件被保存到音乐文件夹中";
        Debug.Log("path = / " + path);
        // Invoke calls the method by name, so the panel closes 0.5 s after the message appears.
        Invoke("CloseSavePanel", .5f);
    }

    private void CloseSavePanel()
    {
        savePanel.SetActive(false); 
    }

    
    private void ConvertAndWrite(float[] dataSource)
    {
        
        short[] intData = new short[dataSource.Length * 2];
        
        //converting in 2 float[] steps to Int16[] //then Int16[] to Byte[]

        byte[] bytesData = new byte[dataSource.Length * 2];
        //bytesData array is twice the size of
        //dataSource array because a float converted in Int16 is 2 bytes

        int rescaleFactor = 32767;

        for (int i = 0; i < dataSource.Length; i++)
        {
            // Scales to 16-bit, e.g. 1.0 gives 32767 and -0.5 gives -16383, because the cast
            // truncates toward zero.
            intData[i] = (short)(dataSource[i] * rescaleFactor);

            // BitConverter uses the platform's byte order, which matches the little-endian WAV
            // layout on little-endian devices.
            byte[] byteArr = System.BitConverter.GetBytes(intData[i]);
            byteArr.CopyTo(bytesData, i * 2);
        }

        fileStream.Write(bytesData, 0, bytesData.Length);
    }

    private void WriteHeader(long length = 0)
    {
        // Seeking to the start lets the same method write both the placeholder and the final
        // header.
        fileStream.Seek(0, SeekOrigin.Begin);

        byte[] riff = System.Text.Encoding.UTF8.GetBytes("RIFF");
        fileStream.Write(riff, 0, 4);

        // The RIFF size is the file length minus the 8 bytes of "RIFF" and this field.
        byte[] chunkSize = BitConverter.GetBytes(length - 8);
        fileStream.Write(chunkSize, 0, 4);

        byte[] wave = System.Text.Encoding.UTF8.GetBytes("WAVE");
        fileStream.Write(wave, 0, 4);

        byte[] fmt = System.Text.Encoding.UTF8.GetBytes("fmt ");
        fileStream.Write(fmt, 0, 4);

        // A 16-byte fmt chunk, format 1 (PCM), with the channel count fixed at 2.
        byte[] subChunk1 = BitConverter.GetBytes(16);
        fileStream.Write(subChunk1, 0, 4);

        UInt16 two = 2;
        UInt16 one = 1;

        byte[] audioFormat = BitConverter.GetBytes(one);
        fileStream.Write(audioFormat, 0, 2);

        byte[] numChannels = BitConverter.GetBytes(two);
        fileStream.Write(numChannels, 0, 2);

        byte[] sampleRate = BitConverter.GetBytes(pintOutputRate);
        fileStream.Write(sampleRate, 0, 4);

        // Byte rate is rate × 2 channels × 2 bytes, e.g. 44100 gives 176400; block align is 4 for
        // the same reason.
        byte[] byteRate = BitConverter.GetBytes(pintOutputRate * 4);
        fileStream.Write(byteRate, 0, 4);

        UInt16 blockAlign = 4;
        byte[] blockAlignBytes = BitConverter.GetBytes(blockAlign);
        fileStream.Write(blockAlignBytes, 0, 2);

        UInt16 bits = 16;
        byte[] bitsBytes = BitConverter.GetBytes(bits);
        fileStream.Write(bitsBytes, 0, 2);

        byte[] datastring = System.Text.Encoding.UTF8.GetBytes("data");
        fileStream.Write(datastring, 0, 4);

        // The data size is the file length minus the 44-byte header.
        byte[] subChunk2 = BitConverter.GetBytes(length - headerSize);
        fileStream.Write(subChunk2, 0, 4);
    }

    public float GetEstimatedWavSizeMB(AudioClip clip)
    {
        // E.g. 44100 samples × 2 channels × 2 bytes = 176400 bytes, about 0.168 MB.
        return (((clip.samples * clip.channels * 2)
            / 1024f)//KB
                / 1024f);//MB
        //size (byte)= samples * channels * bytes per channel
    }

    /// <summary>
    /// Set from the clip at the start of each save and read by WriteHeader.
    /// </summary>
    private int pintOutputRate;
}
