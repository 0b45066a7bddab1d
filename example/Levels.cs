// The engine's host part: builds the levels `start`, `main` and `sequencor` in code, as their
// scenes would hold them (objects, scripts, field values, prefabs kept as inactive objects,
// buttons' onClick lists and BoxColliders where a touch must hit).
using UnityEngine;

public static class Levels
{
    /// <summary>
    /// Registration order fixes the level numbers: start is 0, main is 1 and sequencor is 2, which
    /// is what Program.Boot(0) relies on. Host.Reset forgets the list, so Register must run again
    /// after a reset. Calling it twice without a reset appends the three levels again as 3 to 5.
    /// </summary>
    public static void Register()
    {
        Host.AddLevel("start", StartLevel);
        Host.AddLevel("main", MainLevel);
        Host.AddLevel("sequencor", SequencorLevel);
    }

    /// <summary>
    /// The object is parented before it is positioned, so x and y are local to the parent, and z
    /// stays 0. Host.Enable does nothing while a level builds, and LoadPending enables every object
    /// only after the builder returns. Scripts added in these builders therefore meet Awake and
    /// OnEnable with their fields already set.
    /// </summary>
    static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0)
    {
        GameObject g = new GameObject(name);
        if (parent != null)
            g.transform.parent = parent.transform;
        g.transform.localPosition = new Vector3(x, y, 0);
        return g;
    }

    /// <summary>
    /// The collider gives the object a hit area of width by height, in the same units as the
    /// positions, and one unit deep.
    /// </summary>
    static GameObject Box(GameObject g, float width, float height)
    {
        g.AddComponent<BoxCollider>().size = new Vector3(width, height, 1);
        return g;
    }

    static GameObject Label(string name, GameObject parent, string text)
    {
        GameObject g = Obj(name, parent);
        g.AddComponent<UILabel>().text = text;
        return g;
    }

    static UISprite Sprite(GameObject g, string spriteName)
    {
        UISprite sprite = g.AddComponent<UISprite>();
        sprite.spriteName = spriteName;
        return sprite;
    }

    /// <summary>
    /// The button's onClick list runs when the object receives an OnClick message, such as the one
    /// Program's click command sends.
    /// </summary>
    static UIButton Button(string name, GameObject parent = null)
    {
        return Obj(name, parent).AddComponent<UIButton>();
    }

    /// <summary>
    /// Host.Enable skips objects that are not active in the hierarchy, so a template's scripts get
    /// no Awake, OnEnable, Start or Update. Copies made by Host.Clone are set active and then
    /// enabled, and scripts may still be added to the template after this call.
    /// </summary>
    static GameObject Prefab(GameObject g)
    {
        g.SetActive(false);
        return g;
    }

    static void StartLevel()
    {
        // Level 0 is the one Program boots into.
        Obj("Starter").AddComponent<Starter>();
        Obj("InputHandler").AddComponent<InputHandlerLight>();
    }

    static void MainLevel()
    {
        GameObject camera = Obj("Main Camera");
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        // Both audio scripts sit on the camera object; the recorder is given the Play object
        // further down, once that object exists.
        AudioListenerRecorder recorder = camera.AddComponent<AudioListenerRecorder>();
        SaveWav saver = camera.AddComponent<SaveWav>();
        GameObject root = Obj("UIRoot");
        // 640 replaces the 720 that a UIRoot otherwise starts with.
        root.AddComponent<UIRoot>().manualHeight = 640;
        Obj("Back").AddComponent<UIWidget>().depth = 10;
        Obj("Banner").AddComponent<UIWidget>();
        Obj("BuidSettings").AddComponent<BuidSettings357>().banner = true;

        // The panel is a root object at (900, 360) with a 400 by 500 hit area, and each pad below
        // keeps a reference to it.
        GameObject panel = Box(Obj("Panel", null, 900, 360), 400, 500);
        panel.tag = "OptionsPanel";
        panel.AddComponent<UIAnchor>().relativeOffset.x = 0.4f;
        OptionsPanel options = panel.AddComponent<OptionsPanel>();
        options.CurrentSample = Label("CurrentSample", panel, "");
        options.Grid = Obj("Grid", panel);
        options.Grid.AddComponent<UIGrid>();
        Obj("Preview", panel).AddComponent<PlayCurrentSample>();
        // The sample-name template is a root object separate from the panel. ChangeSample is added
        // after the template is made inactive, and its Awake waits until an active copy exists.
        options.SampleNamePrefab = Prefab(Label("SampleName", null, ""));
        options.SampleNamePrefab.AddComponent<ChangeSample>();

        GameObject kit = Obj("DrumsKit");
        GameObject[] pads = new GameObject[12];
        for (int i = 0; i < pads.Length; i++)
        {
            // The twelve pads form three rows of four, 130 apart, each with a 120 by 120 hit area:
            // column is i % 4 and row is i / 4. For i = 5 (Pad 6), x = 100 + 1*130 = 230 and y =
            // 500 - 1*130 = 370.
            pads[i] = Box(Obj("Pad " + (i + 1), kit, 100 + i % 4 * 130, 500 - i / 4 * 130), 120, 120);
            pads[i].AddComponent<AudioSource>();
            pads[i].AddComponent<DrumBehaviour>().Panel = panel;
        }
        // DrumsKit is added only after all twelve child pads exist, and none of them gets Awake
        // until the level finishes building.
        kit.AddComponent<DrumsKit>();
        options.DrumsKit = kit;

        InputHandler input = Obj("InputHandler").AddComponent<InputHandler>();
        // There are twelve keys for twelve pads, in pad order: Alpha1 to Alpha9, then Alpha0, Q
        // and W. Each hotkeys entry sits at the same index as its pad in keysTargets.
        input.hotkeys = new KeyCode[] { KeyCode.Alpha1, KeyCode.Alpha2, KeyCode.Alpha3, KeyCode.Alpha4, KeyCode.Alpha5, KeyCode.Alpha6,
            KeyCode.Alpha7, KeyCode.Alpha8, KeyCode.Alpha9, KeyCode.Alpha0, KeyCode.Q, KeyCode.W };
        input.keysTargets = pads;
        // The Hotkey label template gets a 100 by 50 hit area, and its label height is set to 50
        // to match the collider.
        GameObject keyLabel = Prefab(Box(Label("Hotkey", null, ""), 100, 50));
        keyLabel.GetComponent<UILabel>().height = 50;
        keyLabel.AddComponent<KeyHandler>();
        // The position is set after Box returns, replacing the (0, 0) that Obj gave it. The next
        // line fetches the same root object again by its name, Hotkeys.
        Box(Label("Hotkeys", null, "快捷键"), 200, 40).transform.localPosition = new Vector3(640, 680, 0);
        GameObject.Find("Hotkeys").AddComponent<EditHotkeys>().HotkeyLblPrefab = keyLabel;

        // Each name is loaded as Resources/Sound/<name>.wav beside the program. A missing file
        // gives a null clip, which the audio stub prints as "no clip".
        string[] loops = { "Ride", "Shaker", "Tambourine" };
        for (int i = 0; i < loops.Length; i++)
        {
            GameObject loop = Obj("Loop " + (i + 1));
            Sprite(loop, "Loop_off");
            AudioSource source = loop.AddComponent<AudioSource>();
            source.clip = Resources.Load("Sound/" + loops[i]) as AudioClip;
            // Chained assignment: both loop and mute become true.
            source.loop = source.mute = true;
            // All three loops start playing, muted, while the level builds, so they begin at the
            // same engine moment.
            source.Play();
            InstrumentsBtns button = loop.AddComponent<InstrumentsBtns>();
            button.spriteOn = "Loop_on";
            button.spriteOff = "Loop_off";
        }

        GameObject play = Obj("Play");
        Sprite(play, "Play_off");
        play.AddComponent<AudioSource>();
        PlayBtn playBtn = play.AddComponent<PlayBtn>();
        playBtn.spriteOn = "Play_on";
        playBtn.spriteOff = "Play_off";
        recorder.Play = play;
        // The Save button starts inactive and is handed to the Rec button. It holds the Play
        // object's AudioSource, the same source that the Play button's script sits beside.
        GameObject save = Obj("Save");
        save.AddComponent<SaveBtn>().playBtn = play.GetComponent<AudioSource>();
        save.SetActive(false);
        GameObject rec = Obj("Rec");
        Sprite(rec, "Rec_off");
        RecBtn recBtn = rec.AddComponent<RecBtn>();
        recBtn.spriteOn = "Rec_on";
        recBtn.spriteOff = "Rec_off";
        recBtn.saveBtn = save;
        // The save panel gets its Window child and empty Text label before it is hidden, so its
        // contents are already in place whenever it is activated.
        saver.savePanel = Obj("SavePanel");
        Label("Text", Obj("Window", saver.savePanel), "");
        saver.savePanel.SetActive(false);

        GameObject settingsPanel = Obj("SettingsPanel");
        SettingsControl settings = Obj("Settings").AddComponent<SettingsControl>();
        settings.PanelSet = settingsPanel;
        // The first entry, the root-level SettingsButton, stays reachable while the panel is
        // hidden; the second, Close, lives inside the panel. The analytics entry below reuses
        // entry 0.
        settings.openBtns = new UIButton[] { Button("SettingsButton"), Button("Close", settingsPanel) };
        settings.SndBtn = Button("SoundButton", settingsPanel);
        settings.MusicBtn = Button("MusicButton", settingsPanel);
        settings.SoundSlider = Obj("Sound", settingsPanel).AddComponent<UISlider>();
        settings.MusicSlider = Obj("Music", settingsPanel).AddComponent<UISlider>();
        // The panel is deactivated last, after every child is attached, and Host.Enable then skips
        // the whole subtree until it is activated.
        settingsPanel.SetActive(false);

        Obj("ToSequencer").AddComponent<ToSequencor>();
        BackButton back = Obj("BackButton").AddComponent<BackButton>();
        back.uIButtonBack = Button("BackBtn");
        // The two arrays are parallel: SequencerBtn pairs with the name sequencor, which is
        // registered as level 2.
        back.uIbuttonsStartScene = new UIButton[] { Button("SequencerBtn") };
        back.sceneNames = new string[] { "sequencor" };

        InterstitialManager ads = Obj("InterstitialManager").AddComponent<InterstitialManager>();
        // The interstitial manager gets the UI root. Both popup templates below are inactive root
        // objects, so none of their scripts runs until a copy is made.
        ads.dialogRoot = root;
        GameObject update = Prefab(Obj("UpdatePopup"));
        update.AddComponent<TweenScale>().duration = 0.3f;
        UIUpdatePopup updatePopup = update.AddComponent<UIUpdatePopup>();
        updatePopup.mFade = Obj("Fade", update);
        // The Fade widget is 1280 wide, the host's default screen width.
        updatePopup.mFade.AddComponent<UIWidget>().width = 1280;
        updatePopup.back = Obj("Window", update);
        updatePopup.back.AddComponent<UIWidget>();
        // mMessage, progressBar and progress all point inside the popup's own tree, so Host.Clone
        // repoints them at the matching parts of each copy.
        updatePopup.mMessage = Label("Message", updatePopup.back, "").GetComponent<UILabel>();
        updatePopup.progressBar = Obj("Spinner", updatePopup.back);
        updatePopup.progress = updatePopup.progressBar.AddComponent<TweenRotation>();
        ads.updateDialogPrefab = update;
        GameObject exit = Prefab(Obj("ExitPopup"));
        exit.AddComponent<TweenScale>().duration = 0.3f;
        UIExitPopup exitPopup = exit.AddComponent<UIExitPopup>();
        exitPopup.mBackgroud = Button("Background", exit);
        exitPopup.mBackgroud.gameObject.AddComponent<UIWidget>();
        exitPopup.mYes = Button("Yes", exit);
        exitPopup.mNo = Button("No", exit);
        exitPopup.mShowOffer = Obj("Offer", exit).AddComponent<UIToggle>();
        ads.exitDialogPrefab = exit;

        FullScreenBanner banner = Obj("FullScreenBanner").AddComponent<FullScreenBanner>();
        // Chained assignment: both flags become true.
        banner.AllowFullScreenBanner = banner.DebugMode = true;
        // A click on AdButton runs banner.Show through the button's onClick list.
        EventDelegate.Add(Button("AdButton").onClick, banner.Show);
        Obj("AnaliticsManager").AddComponent<AnaliticsManager>().buttons =
            new AnaliticalObject[] { new AnaliticalObject { name = "Settings", button = settings.openBtns[0] } };
        test logger = Obj("test").AddComponent<test>();
        logger.Button1 = Button("Button1").gameObject;
        logger.Button2 = Button("Button2").gameObject;
    }

    static void SequencorLevel()
    {
        Obj("UIRoot").AddComponent<UIRoot>().manualHeight = 640;
        GameObject bannerWidget = Obj("Banner");
        bannerWidget.AddComponent<UIWidget>();
        bannerWidget.AddComponent<Banner>();
        UISprite background = Sprite(Obj("Back"), "Background");
        background.width = 1920;
        background.height = 1080;

        GameObject sequencor = Obj("Sequencor");
        Sequensor sequensor = sequencor.AddComponent<Sequensor>();
        sequensor.linesAmount = 20;
        // Line, Pad and NameCell are three separate inactive root templates, and the Line template
        // only holds references to the other two. Host.Clone repoints only references that reach
        // into the copied tree, so every copied line still points at the same Pad and NameCell
        // templates.
        sequensor.LinePrefab = Prefab(Obj("Line"));
        LineBehaviour line = sequensor.LinePrefab.AddComponent<LineBehaviour>();
        line.PadPrefab = Prefab(Obj("Pad"));
        line.PadPrefab.AddComponent<UIAnchor>();
        Sprite(line.PadPrefab, "Sequence_off");
        PadBehaviour pad = line.PadPrefab.AddComponent<PadBehaviour>();
        pad.spriteOff = "Sequence_off";
        pad.spriteOn = "Sequence_on";
        line.NamePrefab = Prefab(Obj("NameCell"));
        line.NamePrefab.AddComponent<UIAnchor>();
        Sprite(line.NamePrefab, "Sequence_name");
        line.NamePrefab.AddComponent<AudioSource>();
        // The Label child sits inside NameCell, so each copy of a name cell gets its own label in
        // NameBehaviour.Label.
        line.NamePrefab.AddComponent<NameBehaviour>().Label = Label("Label", line.NamePrefab, "");

        GameObject list = Obj("ScrollView");
        SampleList samples = list.AddComponent<SampleList>();
        samples.Grid = Obj("Grid", list);
        samples.Grid.AddComponent<UIGrid>();
        samples.SampleNamePrefab = Prefab(Label("ListItem", null, ""));
        samples.SampleNamePrefab.AddComponent<ListElements>();
        // This creates eight header objects, Name 1 to Name 8, each with its own child label and
        // all pointing at the one ScrollView.
        for (int i = 1; i <= 8; i++)
        {
            GameObject name = Obj("Name " + i);
            HeadNames head = name.AddComponent<HeadNames>();
            head.Label = Label("Label", name, "");
            head.List = list;
        }

        GameObject playButton = Obj("PlayButton");
        Sprite(playButton, "Play_off");
        PlaySequencor play = playButton.AddComponent<PlaySequencor>();
        play.spriteOn = "Play_on";
        play.spriteOff = "Play_off";
        // The Play button and the BPM control both reference the same Sequencor object.
        play.Sequencor = sequencor;
        GameObject bpm = Obj("BPM");
        BPMControl control = bpm.AddComponent<BPMControl>();
        control.Sequencor = sequencor;
        Label("Label", bpm, "每分钟拍数: 120");
        // Up and Down run UpBpm and DownBpm through their onClick lists when they receive an
        // OnClick message.
        EventDelegate.Add(Button("Up", bpm).onClick, control.UpBpm);
        EventDelegate.Add(Button("Down", bpm).onClick, control.DownBpm);
        Obj("ToDrums").AddComponent<ToDrumsBtn>();
    }
}
