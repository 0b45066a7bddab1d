/*
 * Drives the app end to end through Session's static helpers: Level starts a scene, Do runs
 * scripted commands such as click, press, release, tap, key, slide and wait and returns the text
 * logged meanwhile, and Get and Text read a component or label text at a slash-separated object
 * path. Each test then checks scene state, the captured log, PlayerPrefs values, files in the
 * Music folder or Host flags such as Quitting. The static fields clicks and heard collect values
 * from handlers that tests subscribe to events, so each test sets them before relying on them.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using static Session;

/// <summary>One test for each job of the app, driven as a person would.</summary>
public class JobTests
{
    /// <summary>
    /// Static, so it persists across tests; the touch test sets it to 0 before subscribing
    /// CountClick.
    /// </summary>
    static int clicks;

    static void CountClick() { clicks++; }

    [Fact]
    public void StartUpLoadsNamesThenMain()
    {
        Level(0);
        // After 0.5 s the sample names are loaded and the start level is still 0; by 0.65 s the
        // app has moved on to level 1.
        Do("wait 0.5");
        Assert.Equal("Kick", SoundStorage.storage[0]);
        Assert.Equal(0, Application.loadedLevel);
        Do("wait 0.15");
        Assert.Equal(1, Application.loadedLevel);
    }

    [Fact]
    public void DrumPadPlaysItsClipThroughTheNextSourceEachHit()
    {
        Level(1);
        Assert.Same(Resources.Load("Sound/Snare"), Get<AudioSource>("DrumsKit/Pad 2").clip);
        DrumBehaviour pad = Get<DrumBehaviour>("DrumsKit/Pad 1");
        // Six hits share five sources: the expected indexes 1, 2, 3, 4, 0, 1 show that after hit i
        // num_source is (i + 1) mod 5, and the five distinct ASource entries show that none is
        // reused before the wrap.
        int[] used = new int[6];
        for (int i = 0; i < used.Length; i++)
        {
            Assert.Contains("[audio] PlayOneShot DrumsKit/Pad 1/SoundPlayer: Kick volume 0.5 mute False", Do("click DrumsKit/Pad 1"));
            used[i] = pad.num_source;
        }
        Assert.Equal(new[] { 1, 2, 3, 4, 0, 1 }, used);
        Assert.Equal(5, pad.ASource.Distinct().Count());
    }

    [Fact]
    public void HeldPadOpensThePanelAndSwapsItsSample()
    {
        Level(1);
        // A hold of 1.6 s opens the options panel; each 0.7 s wait lets the panel slide finish
        // before its offset is checked.
        Do("press DrumsKit/Pad 1", "wait 1.6");
        Do("release DrumsKit/Pad 1", "wait 0.7");
        Assert.True(Get<OptionsPanel>("Panel").state);
        Assert.True(Get<UIAnchor>("Panel").relativeOffset.x <= 0);
        Assert.Equal("Kick", Text("Panel/CurrentSample"));
        Assert.Equal(8, Program.Find("Panel/Grid").transform.childCount);
        Assert.Equal("Shaker", Text("Panel/Grid/0"));

        // Picking the first of the 8 grid entries gives Shaker to the pad, moves Tambourine up to
        // slot 0 and puts the pad's former Kick in the last slot, 7.
        Do("click Panel/Grid/0");
        Assert.Same(Resources.Load("Sound/Shaker"), Get<AudioSource>("DrumsKit/Pad 1").clip);
        Assert.Same(Resources.Load("Sound/Shaker"), Get<DrumBehaviour>("DrumsKit/Pad 1").aclip);
        Assert.Equal("Shaker", Text("Panel/CurrentSample"));
        Assert.Equal("Tambourine", Text("Panel/Grid/0"));
        Assert.Equal("Kick", Text("Panel/Grid/7"));
        Assert.Contains("[audio] Play DrumsKit/Pad 1: Shaker", Do("click Panel/Preview"));

        // A tap near the bottom middle, outside the panel, closes it again and slides it back out
        // to an offset of at least 0.4.
        Do("tap 640 680", "wait 0.7");
        Assert.False(Get<OptionsPanel>("Panel").state);
        Assert.True(Get<UIAnchor>("Panel").relativeOffset.x >= 0.4f);
    }

    [Fact]
    public void TouchesReachWhatTheyHitAndEscapeHidesOrQuits()
    {
        Level(1);
        clicks = 0;
        InputHandler.Click += CountClick;
        Assert.Contains("PlayOneShot DrumsKit/Pad 1/SoundPlayer: Kick", Do("tap 100 500"));
        Assert.Contains("PlayOneShot DrumsKit/Pad 6/SoundPlayer: Tom_High", Do("tap 230 370 0.5"));
        // These two taps land away from the pads, so across all four taps only two Click events
        // are expected.
        Do("tap 900 360", "tap 10 10");
        InputHandler.Click -= CountClick;
        Assert.Equal(2, clicks);

        Do("press DrumsKit/Pad 1", "wait 1.6", "release DrumsKit/Pad 1", "wait 0.7");
        // While the panel is open, the first Escape only closes it; only the second Escape, with
        // nothing open, quits.
        Do("key Escape", "wait 0.7");
        Assert.False(Get<OptionsPanel>("Panel").state);
        Assert.False(Host.Quitting);
        Do("key Escape");
        Assert.True(Host.Quitting);
    }

    /// <summary>
    /// Casts 12 rays down the right edge at x 1275, y from 670 down to 120 in steps of 50, and
    /// joins the labels they hit in order; a ray that misses leaves hit.transform null and throws.
    /// </summary>
    static string KeyLabels()
    {
        string texts = "";
        for (int i = 0; i < 12; i++)
        {
            RaycastHit hit;
            Physics.Raycast(new Ray { origin = new Vector3(1275, 670 - 50 * i, 0) }, out hit, Mathf.Infinity);
            texts += hit.transform.GetComponent<UILabel>().text;
        }
        return texts;
    }

    [Fact]
    public void HotkeysPlayPadsAndCanBeRebound()
    {
        Level(1);
        Assert.Contains("PlayOneShot DrumsKit/Pad 1/SoundPlayer: Kick", Do("key Alpha1"));
        Do("tap 640 680");
        // The default bindings read 1 to 9, then 0, Q and W, one per pad key label.
        Assert.Equal("1234567890QW", KeyLabels());
        // Each tap at 640, 680 toggles the hotkey overlay, which is drawn above Back while shown
        // and below it once hidden.
        Assert.True(Get<UIWidget>("Hotkey(Clone)").depth > Get<UIWidget>("Back").depth);
        Do("tap 640 680");
        Assert.True(Get<UIWidget>("Hotkey(Clone)").depth < Get<UIWidget>("Back").depth);
        Assert.Equal("快捷键", Text("Hotkeys"));

        // Tapping the first key label and then pressing E rebinds pad 1, so E plays Kick and
        // Alpha1 plays nothing.
        Do("tap 1275 670", "key E");
        Assert.Equal("E234567890QW", KeyLabels());
        Assert.Contains("PlayOneShot DrumsKit/Pad 1/SoundPlayer: Kick", Do("key E"));
        Assert.DoesNotContain("PlayOneShot", Do("key Alpha1"));
    }

    [Fact]
    public void InstrumentButtonUnmutesAndMutesItsLoop()
    {
        Level(1);
        AudioSource loop = Get<AudioSource>("Loop 1");
        Do("click Loop 1");
        Assert.False(loop.mute);
        Assert.Equal("Loop_on", Get<UISprite>("Loop 1").spriteName);
        Do("click Loop 1");
        Assert.True(loop.mute);
        Assert.Equal("Loop_off", Get<UISprite>("Loop 1").spriteName);
        // Muting silences the loop without stopping it, so it stays in step with the others.
        Assert.True(loop.isPlaying);
    }

    [Fact]
    public void RecordingBecomesThePlayClip()
    {
        Level(1);
        Do("click Rec");
        Assert.Null(Program.Find("Save"));
        // A one-second take; the sample count may exceed 44100 by up to 7350 to allow for timing
        // slack.
        Do("click DrumsKit/Pad 1", "wait 1", "click Rec");
        AudioClip clip = Get<AudioSource>("Play").clip;
        Assert.Equal("recorded", clip.name);
        Assert.Equal(2, clip.channels);
        Assert.Equal(44100, clip.frequency);
        Assert.InRange(clip.samples, 44100, 44100 + 10 * 735);
        Assert.NotNull(Program.Find("Save"));
        Assert.Contains("[audio] Play Play: recorded", Do("click Play"));
        // With playback running, Rec stops it and switches the Play sprite off.
        Assert.Contains("[audio] Stop Play: recorded", Do("click Rec"));
        Assert.Equal("Play_off", Get<UISprite>("Play").spriteName);

        // A second take of 0.2 s, ended by Play, replaces the first clip and is played at once.
        Do("wait 0.2", "click Play");
        Assert.Equal("Rec_off", Get<UISprite>("Rec").spriteName);
        Assert.Equal("Play_on", Get<UISprite>("Play").spriteName);
        Assert.NotSame(clip, Get<AudioSource>("Play").clip);
        Assert.NotNull(Program.Find("Save"));
    }

    [Fact]
    public void SaveWritesTheRecordingToMusic()
    {
        Level(1);
        Directory.CreateDirectory("Music");
        // Earlier rec_*.wav files are removed so that Assert.Single sees only this run's file.
        foreach (string old in Directory.GetFiles("Music", "rec_*.wav"))
            File.Delete(old);
        Do("click Rec", "wait 0.5", "click Rec", "press Save");
        Assert.Equal("文件被保存到音乐文件夹中", Text("SavePanel/Window/Text"));
        Do("release Save");
        Assert.Null(Program.Find("Save"));
        string file = Assert.Single(Directory.GetFiles("Music", "rec_*.wav"));
        Assert.Matches(@"rec_\d\d-\d\d-\d\d_\d\d-\d\d-\d\d\.wav$", file);
        // A 44-byte header plus 4 bytes per sample frame, matching the 2 channels checked in the
        // recording test; about 22050 samples for 0.5 s gives roughly 88244 bytes.
        Assert.Equal(44 + Get<AudioSource>("Play").clip.samples * 4, new FileInfo(file).Length);
        Do("wait 0.5");
        Assert.Null(Program.Find("SavePanel"));

        // Without the Music folder the error is logged and the panel closes.
        Directory.Delete("Music", true);
        foreach (string command in new[] { "click Rec", "wait 0.5", "click Rec", "press Save", "release Save" })
            Program.Do(command);
        Assert.Contains("DirectoryNotFoundException", Log);
        Assert.Null(Program.Find("SavePanel"));
    }

    /// <summary>
    /// Set by Hear from OnChangeSound; the navigation test presets -1 so that an unraised event
    /// leaves it visibly unchanged.
    /// </summary>
    static float heard;

    static void Hear(float value) { heard = value; }

    [Fact]
    public void SettingsFollowSlidersMuteAndSurviveRestart()
    {
        Level(1);
        bool awake = false;
        SettingsControl.PlayAwake += delegate { awake = true; };
        // PlayAwake is expected to fire after 0.15 s but by 0.25 s.
        Do("wait 0.15");
        Assert.False(awake);
        Do("wait 0.1");
        Assert.True(awake);

        SettingsControl.OnChangeSound += Hear;
        Do("click SettingsButton", "slide SettingsPanel/Sound 0.8", "slide SettingsPanel/Music 0.3");
        Assert.Equal(0.8f, heard);
        Assert.Equal(0.3f, SettingsControl.MusicValue);
        Assert.Equal(0.8f, PlayerPrefs.GetFloat("Sound"));
        // SoundButton mutes, dropping SoundValue to 0 and saving it; after the restart the slider
        // shows 0, while a second press restores the 0.8 heard before muting.
        Do("click SettingsPanel/SoundButton", "click SettingsPanel/Close");
        Assert.Equal(0f, SettingsControl.SoundValue);
        Assert.Null(Program.Find("SettingsPanel"));

        Do("click ToSequencer", "click ToDrums");
        Host.Reset();
        Program.Boot(1);
        Assert.Equal(0f, Get<SettingsControl>("Settings").SoundSlider.value);
        Assert.Equal(0.3f, SettingsControl.MusicValue);
        Do("click SettingsButton", "click SettingsPanel/SoundButton");
        Assert.Equal(0.8f, SettingsControl.SoundValue);
    }

    [Fact]
    public void NavigationBetweenDrumsAndSequencer()
    {
        Level(1);
        heard = -1;
        SettingsControl.OnChangeSound += Hear;
        Do("click ToSequencer");
        Assert.Equal(2, Application.loadedLevel);
        // On the sequencer level, changing SoundValue must not raise OnChangeSound, so heard stays
        // -1.
        SettingsControl.SoundValue = 0.7f;
        Assert.Equal(-1, heard);
        Do("click ToDrums");
        Assert.Equal(1, Application.loadedLevel);
        // Escape on the sequencer returns to the drums level instead of quitting.
        Do("click ToSequencer", "key Escape");
        Assert.Equal(1, Application.loadedLevel);
        Assert.False(Host.Quitting);
    }

    [Fact]
    public void BackRunsTheTopActionAndStartSceneButtonsPushAReturn()
    {
        Level(1);
        Assert.Contains("Added, total actions: 4", Do("click SequencerBtn"));
        Assert.Equal(2, Application.loadedLevel);

        Level(1);
        Do("wait 6");
        // After 6 s, popping the top action leaves one whose run quits the app, which BackBtn then
        // triggers.
        BackButton.RemoveLastAction();
        Do("click BackBtn");
        Assert.True(Host.Quitting);
    }

    [Fact]
    public void SequencerStepsThroughItsColumns()
    {
        Level(1);
        Do("click ToSequencer", "wait 0.1");
        Transform columns = Program.Find("Sequencor").transform;
        // A grid of 21 columns with 8 cells each; column 0 holds the row labels, starting at 1.
        Assert.Equal(21, columns.childCount);
        Assert.All(columns.Cast<Transform>(), column => Assert.Equal(8, column.childCount));
        Assert.Equal("1", Text("Sequencor/0/0/Label"));

        Do("click Sequencor/3/2");
        Assert.Equal("Sequence_on", Get<UISprite>("Sequencor/3/2").spriteName);
        Do("click PlayButton");
        Assert.Equal("Sequence_Time", Get<UISprite>("Sequencor/1/0").spriteName);
        // In 1.05 s the time marker moves from column 1 to column 3, playing the switched-on cell
        // in row 2; that cell keeps its Sequence_on sprite rather than the time sprite.
        string log = Do("wait 1.05");
        Assert.Contains("[audio] Play Sequencor/Line(Clone)/NameCell(Clone): Hi_Hat_Closed volume 0.5 mute False", log);
        Assert.Equal("Sequence_off", Get<UISprite>("Sequencor/1/0").spriteName);
        Assert.Equal("Sequence_Time", Get<UISprite>("Sequencor/3/0").spriteName);
        Assert.Equal("Sequence_on", Get<UISprite>("Sequencor/3/2").spriteName);
        // The second press stops playback and clears the marker, and the third restarts it from
        // column 1.
        Do("click PlayButton");
        Assert.Equal("Sequence_off", Get<UISprite>("Sequencor/3/0").spriteName);
        Assert.DoesNotContain("[audio]", Do("wait 1"));
        Do("click PlayButton");
        Assert.Equal("Sequence_Time", Get<UISprite>("Sequencor/1/0").spriteName);
        Do("click PlayButton");

        Do("click BPM/Up");
        Assert.Equal("每分钟拍数: 130", Text("BPM/Label"));
        // At 130 beats per minute each step lasts 60 / 130, about 0.4615 s.
        Assert.Equal(60f / 130, Get<Sequensor>("Sequencor").deltaTime);
    }

    [Fact]
    public void RowNamesTakeSamplesFromTheList()
    {
        Level(1);
        Do("click ToSequencer", "wait 0.1");
        Assert.Equal(13, Program.Find("ScrollView/Grid").transform.childCount);
        Assert.Equal("Crash", Text("ScrollView/Grid/0"));
        // Picking Crash for Name 1 sends its old sample, Kick, to the end of the 13-entry list at
        // index 12.
        Do("click ScrollView/Grid/0");
        Assert.Equal("Crash", Text("Name 1/Label"));
        Assert.Same(Resources.Load("Sound/Crash"), Get<HeadNames>("Name 1").Audio.GetComponent<AudioSource>().clip);
        Assert.Equal("Kick", Text("ScrollView/Grid/12"));

        // Crash has left the list, so slot 0 is now Ride; Name 3 takes it and its old Hi Hat
        // Closed goes to the end.
        Do("click Name 3", "click ScrollView/Grid/0");
        Assert.Equal("Ride", Text("Name 3/Label"));
        Assert.Equal("Hi Hat Closed", Text("ScrollView/Grid/12"));
        Assert.Equal("Crash", Text("Name 1/Label"));
    }

    [Fact]
    public void StartPopupFollowsTheAdSdkThenCloses()
    {
        Level(1);
        Do("wait 0.1");
        Assert.Equal("Loading", Text("UIRoot/UpdatePopup(Clone)/Window/Message"));
        Assert.Equal(2f, Get<TweenRotation>("UIRoot/UpdatePopup(Clone)/Window/Spinner").duration);
        // At 4.1 s the message reads Complete and the spinner is gone; the popup is still there at
        // 5.1 s and removed by 5.7 s.
        Do("wait 4");
        Assert.Equal("Complete", Text("UIRoot/UpdatePopup(Clone)/Window/Message"));
        Assert.Null(Program.Find("UIRoot/UpdatePopup(Clone)/Window/Spinner"));
        Do("wait 1");
        Assert.NotNull(Program.Find("UIRoot/UpdatePopup(Clone)"));
        Do("wait 0.6");
        Assert.Null(Program.Find("UIRoot/UpdatePopup(Clone)"));
    }

    [Fact]
    public void ExitDialogClosesOnNoAndQuitsOnYes()
    {
        Level(1);
        // Waiting 6 s lets the start popup close first, since it is gone by 5.7 s.
        Do("wait 6", "click BackBtn");
        Assert.NotNull(Program.Find("UIRoot/ExitPopup(Clone)"));
        Do("click UIRoot/ExitPopup(Clone)/No", "wait 0.4");
        Assert.Null(Program.Find("UIRoot/ExitPopup(Clone)"));
        Do("click BackBtn", "click UIRoot/ExitPopup(Clone)/Yes");
        Assert.True(Host.Quitting);
    }

    [Fact]
    public void BannerSpaceIsKeptAcrossLevels()
    {
        Level(1);
        Assert.True(Banner.hasBanner);
        Assert.Equal(100, Get<UIWidget>("Banner").topAnchor.absolute);
        // The portrait screen applies only after a level change, which brings the top space from
        // 100 to 56.
        Host.SetScreen(720, 1280);
        Do("click ToSequencer", "wait 0.1");
        Assert.Equal(56, Get<UIWidget>("Banner").topAnchor.absolute);
    }

    [Fact]
    public void FullScreenBannerCallsTheInterstitial()
    {
        Level(1);
        Assert.Contains("[java] com.am.unity.Events.showInterstitial", Do("click AdButton"));
        // The private msg field is read by reflection, since the class does not expose it.
        Assert.Equal("Success!", typeof(FullScreenBanner).GetField("msg", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(Get<FullScreenBanner>("FullScreenBanner")));
    }

    [Fact]
    public void TestButtonsLog()
    {
        Level(1);
        Do("wait 0.1");
        // Do returns only the lines logged by these two clicks, each ending in a newline.
        Assert.Equal("test" + Environment.NewLine + "Button2" + Environment.NewLine, Do("click Button1", "click Button2"));
    }
}
