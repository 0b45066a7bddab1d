using UnityEngine;
using System.Collections.Generic;

//attached to the camera
public class AudioListenerRecorder:MonoBehaviour
{
    private bool recOutput=false;

    /// <summary>
    /// Forced in Awake so the captured data matches the rate the recording clip is created with.
    /// </summary>
    private int outputRate = 44100;

    private int bufferSize;
    private int numBuffers;
    public GameObject Play;

    void Awake()
    {
        AudioSettings.outputSampleRate = outputRate;
    }

    void Start()
    {
        AudioSettings.GetDSPBufferSize(out bufferSize, out numBuffers);
    }

    private List<float> buffer;

    /// <summary>
    /// Held by the audio thread while it appends and by the main thread while it starts or stops
    /// recording, so a block is never half added when the recording is read.
    /// </summary>
    private readonly object bufferLock = new object();

    public void StartRecording()
    {
        Play.GetComponent<AudioSource>().Stop();
        lock (bufferLock)
        {
            buffer = new List<float>();
            recOutput = true;
        }
    }

    public void StopRecording()
    {
        if (recOutput == true)
        {
            lock (bufferLock)
                recOutput = false;

            // The buffer holds interleaved stereo, so the frame count is half the float count.
            AudioClip recording = AudioClip.Create("recorded", buffer.Count / 2, 2, outputRate, false, false);

            var dataArray = new float[buffer.Count];
            for (var i = 0; i < buffer.Count; i++)
            {
                dataArray[i] = buffer[i];
            }
            recording.SetData(dataArray, 0);

            Play.GetComponent<AudioSource>().clip = recording;
        }
    }

    /// <summary>
    /// Runs on the audio thread and appends every sample of each block while recording is on.
    /// </summary>
    void OnAudioFilterRead(float[] data, int channels)
    {
        lock (bufferLock)
        if (recOutput == true)
        {
            foreach (float item in data)
            {
                // Clamped to ±0.99 so the 32767 scaling in SaveWav stays in range.
                buffer.Add(Mathf.Clamp(item, -1.0f + 0.01f, +1.0f - 0.01f));
            }
        }
    }
}
