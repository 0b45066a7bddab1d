/*
 * Tests for the sample scenes, each driven through Session: Level boots a fresh scene with cleared
 * PlayerPrefs and captured console output, Do types UI commands and fails on any printed
 * exception, and Get and Text read components by hierarchy path. Each fact starts from its own
 * Level call, so no state carries between tests except files written under the Music folder.
 * Private members are reached by reflection where no command exposes them.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using static Session;

/// <summary>The rules, branches and error paths that the jobs rest on.</summary>
public class RuleTests
{
    [Fact]
    public void BpmMovesInTensWithinItsBounds()
    {
        Level(1);
        Do("click ToSequencer", "wait 0.1");
        // Seventeen presses up and twenty-five down are both more than the 280-to-40 range needs
        // at ten per step (280 − 40 = 240 is 24 steps), so each label check passes only if the
        // value stops at its bound.
        for (int i = 0; i < 17; i++)
            Do("click BPM/Up");
        Assert.Equal("每分钟拍数: 280", Text("BPM/Label"));
        for (int i = 0; i < 25; i++)
            Do("click BPM/Down");
        Assert.Equal("每分钟拍数: 40", Text("BPM/Label"));
        // The expected 1.5 equals 60 / 40, the seconds per beat at the lower bound.
        Assert.Equal(1.5f, Get<Sequensor>("Sequencor").deltaTime);
    }

    [Fact]
    public void DrumsKitGivesPadsTheFirstNamesAndFreesTheRest()
    {
        Level(1);
        DrumsKit kit = Get<DrumsKit>("DrumsKit");
        // The first 12 storage names go to the pads, and everything after them, ending with an
        // empty entry, stays in freeSamples.
        Assert.Equal(SoundStorage.storage.Skip(12), kit.freeSamples);
        Assert.Equal("", kit.freeSamples.Last());
        Assert.Same(Resources.Load("Sound/Cowbell"), Get<AudioSource>("DrumsKit/Pad 12").clip);
    }

    [Fact]
    public void OptionsPanelIgnoresHideUntilFullyOpen()
    {
        Level(1);
        // Holding the pad for 1.6 s opens the panel, and the tap comes before the opening has
        // finished, so the panel must still report it is open afterwards.
        Do("press DrumsKit/Pad 1", "wait 1.6", "release DrumsKit/Pad 1");
        Do("tap 640 680", "wait 0.7");
        Assert.True(Get<OptionsPanel>("Panel").state);
    }

    [Fact]
    public void RecorderClampsAndCountsFramesOfInterleavedStereo()
    {
        Level(1);
        AudioListenerRecorder recorder = Get<AudioListenerRecorder>("Main Camera");
        recorder.StartRecording();
        // OnAudioFilterRead is private, so it is invoked by reflection with four interleaved
        // values and two channels.
        typeof(AudioListenerRecorder).GetMethod("OnAudioFilterRead", BindingFlags.NonPublic | BindingFlags.Instance)
            .Invoke(recorder, new object[] { new float[] { 2f, -2f, 0.5f, 0.25f }, 2 });
        recorder.StopRecording();
        AudioClip clip = Get<AudioSource>("Play").clip;
        float[] data = new float[4];
        clip.GetData(data, 0);
        // Four values across two channels make 2 frames, and the ±2 inputs come back clamped to
        // ±0.99.
        Assert.Equal(2, clip.samples);
        Assert.Equal(new[] { 0.99f, -0.99f, 0.5f, 0.25f }, data);
    }

    [Fact]
    public void SaveWavWritesHeaderAndScaledSamples()
    {
        Level(1);
        Directory.CreateDirectory("Music");
        // Old recordings are deleted so that Single() below finds only the file this save writes.
        foreach (string old in Directory.GetFiles("Music", "rec_*.wav"))
            File.Delete(old);
        // 51200 stereo frames hold 102400 floats, which become 204800 bytes at 16 bits each after
        // the 44-byte header.
        AudioClip clip = AudioClip.Create("known", 51200, 2, 22050, false, false);
        float[] samples = new float[102400];
        samples[0] = 0.5f;
        samples[1] = -0.5f;
        samples[102399] = 0.99f;
        clip.SetData(samples, 0);
        Get<SaveWav>("Main Camera").Save(clip);
        Assert.Equal("正在保存…", Text("SavePanel/Window/Text"));
        // After 0.5 s the label still shows the saving text, and it changes only by the 0.9 s
        // mark.
        Do("wait 0.5");
        Assert.Equal("正在保存…", Text("SavePanel/Window/Text"));
        Do("wait 0.4");
        Assert.Equal("文件被保存到音乐文件夹中", Text("SavePanel/Window/Text"));

        byte[] wav = File.ReadAllBytes(Directory.GetFiles("Music", "rec_*.wav").Single());
        Assert.Equal(44 + 204800, wav.Length);
        Assert.Equal("RIFFWAVEfmt data", System.Text.Encoding.ASCII.GetString(wav, 0, 4) + System.Text.Encoding.ASCII.GetString(wav, 8, 8) + System.Text.Encoding.ASCII.GetString(wav, 36, 4));
        // The RIFF size excludes its own 8-byte tag and length field.
        Assert.Equal(wav.Length - 8, BitConverter.ToInt32(wav, 4));
        Assert.Equal(new[] { 16, 1, 2 }, new int[] { BitConverter.ToInt32(wav, 16), BitConverter.ToInt16(wav, 20), BitConverter.ToInt16(wav, 22) });
        // The byte rate is 22050 × 2 channels × 2 bytes = 88200.
        Assert.Equal(new[] { 22050, 88200 }, new[] { BitConverter.ToInt32(wav, 24), BitConverter.ToInt32(wav, 28) });
        Assert.Equal(new short[] { 4, 16 }, new[] { BitConverter.ToInt16(wav, 32), BitConverter.ToInt16(wav, 34) });
        Assert.Equal(204800, BitConverter.ToInt32(wav, 40));
        // The samples appear to be scaled by 32767 and truncated: 0.5 gives 16383 (16383.5), and
        // 0.99 gives 32439 (32439.33).
        Assert.Equal(new short[] { 16383, -16383, 32439 }, new[] { BitConverter.ToInt16(wav, 44), BitConverter.ToInt16(wav, 46), BitConverter.ToInt16(wav, wav.Length - 2) });
    }

    [Fact]
    public void MuteMemoryKeepsThroughItsOwnSlideAndClearsOnAPersonsSlide()
    {
        Level(1);
        Do("click SettingsButton", "slide SettingsPanel/Sound 0.8", "click SettingsPanel/SoundButton");
        // Muting after the slide stores the slider value. A later slide then resets the memory to
        // -1.
        Assert.Equal(0.8f, PlayerPrefs.GetFloat("soundMemory"));
        Do("slide SettingsPanel/Sound 0.3");
        Assert.Equal(-1f, PlayerPrefs.GetFloat("soundMemory"));
        // The music button mutes to 0 and remembers 0.5. A second press restores 0.5 and clears
        // the memory back to -1.
        Do("click SettingsPanel/MusicButton");
        Assert.Equal(0.5f, PlayerPrefs.GetFloat("musicMemory"));
        Assert.Equal(0f, SettingsControl.MusicValue);
        Do("click SettingsPanel/MusicButton");
        Assert.Equal(-1f, PlayerPrefs.GetFloat("musicMemory"));
        Assert.Equal(0.5f, SettingsControl.MusicValue);
    }

    [Fact]
    public void BackStackMissingOrEmptyOnlyWarns()
    {
        FieldInfo stack = typeof(BackButton).GetField("onBackPressed", BindingFlags.NonPublic | BindingFlags.Static);
        Level(0);
        // Nulling the private static stack makes both add and remove fail, and each failure must
        // only log a warning.
        stack.SetValue(null, null);
        BackButton.AddAction(delegate { });
        BackButton.RemoveLastAction();
        Assert.Contains("Warning: Check back button script. Exception has occurred when trying to add action", Log);
        Assert.Contains("Warning: MAD TEMPLATE WARNING: Check back button script. Exception has occurred when trying to remove", Log);

        Level(1);
        // Two removals on the freshly loaded level bring the count to zero or below, which logs a
        // warning.
        BackButton.RemoveLastAction();
        BackButton.RemoveLastAction();
        Assert.Contains("Warning: MAD TEMPLATE WARNING: Back button list argument becomes zero or less", Log);
        stack.SetValue(null, null);
        // Even with no stack, the back button must still quit.
        Do("click BackBtn");
        Assert.True(Host.Quitting);
    }

    [Fact]
    public void StatusesDefaultAndPopupWidthFallsBack()
    {
        Level(1);
        InterstitialManager ads = Get<InterstitialManager>("InterstitialManager");
        // Empty status entries are expected to be filled with the default texts.
        ads.statuses = new string[] { "Checking", "", "" };
        ads.windowWidthKoef = 1.5f;
        Do("wait 0.1");
        Assert.Equal(new[] { "Checking", "Loading", "Complete" }, ads.statuses);
        // A factor of 1.5 yields anchors 0.3 to 0.7, and 0.05 yields a left anchor of 0.175, so
        // neither value is used as given.
        Assert.Equal(0.3f, Get<UIWidget>("UIRoot/UpdatePopup(Clone)/Window").leftAnchor.relative, 3);
        Assert.Equal(0.7f, Get<UIWidget>("UIRoot/UpdatePopup(Clone)/Window").rightAnchor.relative, 3);

        Level(1);
        Get<InterstitialManager>("InterstitialManager").windowWidthKoef = 0.05f;
        Do("wait 0.1");
        Assert.Equal(0.175f, Get<UIWidget>("UIRoot/UpdatePopup(Clone)/Window").leftAnchor.relative, 3);
    }

    [Fact]
    public void ExitOfferAsksTheSdkOnNoAndYes()
    {
        Level(1);
        // The 6 s wait comes before the back press. Both the No and Yes answers must print the
        // exit interstitial request, and only Yes quits.
        Do("wait 6", "click BackBtn", "click UIRoot/ExitPopup(Clone)/Offer");
        Assert.Contains("exit interstitial", Do("click UIRoot/ExitPopup(Clone)/No", "wait 0.4"));
        Assert.Null(Program.Find("UIRoot/ExitPopup(Clone)"));
        Assert.False(Host.Quitting);
        Do("click BackBtn", "click UIRoot/ExitPopup(Clone)/Offer");
        Assert.Contains("exit interstitial", Do("click UIRoot/ExitPopup(Clone)/Yes"));
        Assert.True(Host.Quitting);
    }
}
