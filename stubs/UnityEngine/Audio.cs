// Plain stand-in for the game engine's audio and resources. There is no mixer and no speaker:
// Play, PlayOneShot and Stop print one line each; Resources reads the Resources folder copied
// beside the program (.txt as TextAsset, 16-bit PCM .wav as AudioClip).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        float[] data;
        public int samples { get; private set; }
        public int channels { get; private set; }
        public int frequency { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool _3D, bool stream)
        {
            return new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency, data = new float[lengthSamples * channels] };
        }

        /// <summary>Interleaved samples from the frame offset on.</summary>
        public bool SetData(float[] data, int offsetSamples)
        {
            Array.Copy(data, 0, this.data, offsetSamples * channels, Math.Min(data.Length, this.data.Length - offsetSamples * channels));
            return true;
        }

        public bool GetData(float[] data, int offsetSamples)
        {
            Array.Copy(this.data, offsetSamples * channels, data, 0, Math.Min(data.Length, this.data.Length - offsetSamples * channels));
            return true;
        }
    }

    public sealed class AudioSource : Component
    {
        public AudioClip clip;
        public float volume = 1;
        public bool mute, loop;
        public bool isPlaying { get; private set; }

        /// <summary>
        /// Play only sets isPlaying and prints, so no sound is made. isPlaying also stays true
        /// after the clip's length has passed, whereas Unity clears it when a non-looping clip
        /// ends.
        /// </summary>
        public void Play() { isPlaying = true; Print("Play", clip); }

        public void Stop() { isPlaying = false; Print("Stop", clip); }

        public void PlayOneShot(AudioClip oneShot) { Print("PlayOneShot", oneShot); }

        void Print(string what, AudioClip sound)
        {
            Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "[audio] {0} {1}: {2} volume {3} mute {4}",
                what, Host.PathOf(gameObject), sound ? sound.name : "no clip", volume, mute));
        }
    }

    public static class AudioSettings
    {
        public static int outputSampleRate = 44100;

        public static void GetDSPBufferSize(out int bufferLength, out int numBuffers)
        {
            // These are fixed values, whereas Unity reports the buffer size the audio system is
            // configured with.
            bufferLength = 1024;
            numBuffers = 4;
        }
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        public static Object Load(string path) { return Load(path, typeof(Object)); }

        public static Object Load(string path, Type systemTypeInstance)
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            Object asset;
            if (systemTypeInstance.IsAssignableFrom(typeof(TextAsset)) && File.Exists(file + ".txt"))
            {
                if (!loaded.TryGetValue(file + ".txt", out asset))
                    loaded[file + ".txt"] = asset = new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file + ".txt") };
                return asset;
            }
            if (systemTypeInstance.IsAssignableFrom(typeof(AudioClip)) && File.Exists(file + ".wav"))
            {
                if (!loaded.TryGetValue(file + ".wav", out asset))
                    loaded[file + ".wav"] = asset = ReadWav(Path.GetFileName(path), File.ReadAllBytes(file + ".wav"));
                return asset;
            }
            return null;
        }

        /// <summary>
        /// Only 16-bit PCM is read, whereas Unity imports other audio formats too.
        /// </summary>
        static AudioClip ReadWav(string name, byte[] bytes)
        {
            int channels = 1, rate = 44100;
            for (int pos = 12; pos + 8 <= bytes.Length; )
            {
                string id = Encoding.ASCII.GetString(bytes, pos, 4);
                int size = BitConverter.ToInt32(bytes, pos + 4);
                if (id == "fmt ")
                {
                    channels = BitConverter.ToInt16(bytes, pos + 10);
                    rate = BitConverter.ToInt32(bytes, pos + 12);
                }
                if (id == "data")
                {
                    float[] data = new float[size / 2];
                    for (int i = 0; i < data.Length; i++)
                        data[i] = BitConverter.ToInt16(bytes, pos + 8 + 2 * i) / 32768f;
                    AudioClip clip = AudioClip.Create(name, data.Length / channels, channels, rate, false, false);
                    clip.SetData(data, 0);
                    return clip;
                }
                pos += 8 + size + (size & 1);
            }
            return null;
        }
    }
}
