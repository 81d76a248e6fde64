// The app's one scene, built in code as the Unity editor would have saved it: every component of src/ that
// belongs in the running app, on named objects, wired as the inspector would. Missing art is blank.
using System;
using System.Collections.Generic;
using EasyAR;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Video;

/// <summary>
/// Build is the only public member; the private helpers below keep each created object to a single
/// line, and Shaker and FlashPrefab are shared settings for the objects that use them.
/// </summary>
public static class AppScene {
    // A new object, a UI object (RectTransform) unless ui is false, under parent, active or not.
    static GameObject Obj(string name, GameObject parent = null, bool active = true, bool ui = true) {
        var g = new GameObject(name);
        // A UI object gets its RectTransform before any other component, which is why later code
        // can cast its transform to RectTransform; objects made with ui false keep a plain
        // Transform.
        if (ui) g.AddComponent<RectTransform>();
        // Passing false keeps the new object's local pose at the default under its parent instead
        // of preserving a world pose.
        if (parent != null) g.transform.SetParent(parent.transform, false);
        // Activation is set last, after parenting, so an object asked to be inactive is inactive
        // in itself (activeSelf) and not only through a parent.
        g.SetActive(active);
        return g;
    }
    /// <summary>
    /// Add makes a UI object and puts one component on it; Root makes a parentless non-UI object,
    /// which is how the managers and cameras are created.
    /// </summary>
    static T Add<T>(string name, GameObject parent = null, bool active = true) where T : Component => Obj(name, parent, active).AddComponent<T>();
    static T Root<T>(string name, bool active = true) where T : Component => Obj(name, null, active, false).AddComponent<T>();
    static Text Txt(string name, GameObject parent, string text = "", bool active = true) { var t = Add<Text>(name, parent, active); t.text = text; return t; }
    /// <summary>
    /// The colour is always white; only alpha varies, so 0 gives the invisible images that Flash or
    /// AlphaPopper2 fade in later.
    /// </summary>
    static Image Img(string name, GameObject parent, float alpha = 1, bool active = true) { var i = Add<Image>(name, parent, active); i.color = new Color(1, 1, 1, alpha); return i; }
    /// <summary>
    /// The 1x1 texture carries the name, and Commands.Show prints a sprite's texture name, so the
    /// command output shows which blank sprite an image holds.
    /// </summary>
    static Sprite Blank(string name) => Sprite.Create(new Texture2D(1, 1) { name = name }, new Rect(0, 0, 1, 1), new Vector2(.5f, .5f));
    static AudioClip Clip(string name, float length = 0.3f) => AudioClip.Create(name, length);
    static Color Rgb(float r, float g, float b) => new Color(r, g, b);
    // Rises to 1 then falls back to 0 over 0..1: shakes, flashes, confetti alpha.
    static AnimationCurve Bump() => new AnimationCurve(new Keyframe(0, 0), new Keyframe(.2f, 1), new Keyframe(1, 0));
    /// <summary>
    /// Ramp goes linearly from 0 to 1 and Fade from 1 to 0; they are used for the confetti, flash
    /// and world-flash easings.
    /// </summary>
    static AnimationCurve Ramp() => AnimationCurve.Linear(0, 0, 1, 1);
    static AnimationCurve Fade() => AnimationCurve.Linear(0, 1, 1, 0);

    public static void Build(GameRole role, int networkPort, int broadcastPort) {
        // The role decides whether the chat panel starts open and how each chat balloon is marked;
        // RoleEnablerController objects below also receive roles.
        bool controller = role == GameRole.CONTROLLER;

        // Managers and network
        var net = Obj("NetworkManager", ui: false);
        // Both network components sit on one object: the network port goes to the manager and the
        // broadcast port to discovery.
        net.AddComponent<CustomNetworkManager>().networkPort = networkPort;
        net.AddComponent<CustomNetworkDiscovery>().broadcastPort = broadcastPort;
        Root<RoleManager>("RoleManager").role = role;
        Root<HintManager>("HintManager");
        Root<NetworkMessageManager>("NetworkMessageManager");
        Root<EscapeRoomManager>("EscapeRoomManager");
        Root<ChatManager>("ChatManager");
        // Kept in a variable so the timer text, and later the time-modification tracker, can be
        // wired to this manager.
        var time = Root<TimeManager>("TimeManager");
        time.duration = 3600;
        Root<EffectsManager>("EffectsManager");
        Root<VibrationManager>("VibrationManager").useFallback = true;
        var sfx = Root<SFXManager>("SFXManager");
        sfx.isPlayingThreshold = 0.1f;
        // The lambda builds a non-UI object with an AudioSource and an SFXMonitor; sfxBaseObject
        // is whatever Host.Prefab returns for that builder.
        sfx.sfxBaseObject = Host.Prefab(() => { var g = Obj("SFX", ui: false); g.AddComponent<AudioSource>(); g.AddComponent<SFXMonitor>(); return g; });
        Root<AnalyticsManager>("AnalyticsManager");
        Root<FingerManager>("FingerManager");
        Root<GestureManager>("GestureManager");
        Root<GeneralSettings>("GeneralSettings");
        Root<ResolutionManager>("ResolutionManager");
        var nfc = Root<NFCListenerManager>("NFCListener");
        nfc.debugNFCTag = "TAG-1";
        // Every tag the listener reports is only logged; nothing else in the scene subscribes
        // here.
        nfc.OnNfcTagRead.AddListener(tag => Debug.Log("NFC tag read: " + tag));

        // Cameras and the room video (the video camera shows while a video plays)
        var mainCam = Root<Camera>("MainCamera");
        // The main camera shakes with base strength 5; the scanner screen later uses 20.
        Shaker(mainCam.gameObject, 5);
        // Created inactive, so at start only the main camera is active.
        var videoCam = Root<Camera>("VideoCamera", false);
        var rvp = Root<RoomVideoPlayer>("RoomVideoPlayer");
        // The VideoPlayer is added to the RoomVideoPlayer's own object, and the VideoScreen child
        // below is its container.
        rvp.player = rvp.gameObject.AddComponent<VideoPlayer>();
        rvp.playerContainer = Obj("VideoScreen", rvp.gameObject);
        rvp.stopCheckDelay = 1;
        rvp.normalCamera = mainCam;
        rvp.videoCamera = videoCam;
        rvp.introVideo = VideoClip.Create("intro", 20);
        rvp.outroVideo = VideoClip.Create("outro", 15);
        rvp.introVideoAsset = "intro.mp4";
        rvp.outroVideoAsset = "outro.mp4";
        rvp.onVideoStopped.AddListener(() => Debug.Log("Room video stopped"));    // the server event: a device's video ended

        // EasyAR: the AR camera device the scan button starts and stops; the tracked world
        var ar = Obj("EasyAR", ui: false);
        Obj("CameraDevice", ar, ui: false).AddComponent<CameraDeviceBaseBehaviour>();
        var world = Obj("ARWorld", ui: false);
        world.AddComponent<Dummy>().icon = Dummy.DummyIcon.Pin;
        var model = Obj("Model", world, ui: false);
        model.AddComponent<Rotator>();
        var anchors = new List<Transform>();
        var constraints = new List<PositionerConstraint>();
        // Three targets are placed at x = 100, 200 and 300; only i == 2 is raised to y = 100. Each
        // anchor sits 10 units along z from its target, giving anchors at (100,0,10), (200,100,10)
        // and (300,0,10).
        for (int i = 1; i <= 3; i++) {
            var target = Obj("Target" + i, world, ui: false);
            target.transform.localPosition = new Vector3(i * 100, i == 2 ? 100 : 0, 0);
            var anchor = Obj("Anchor" + i, target, ui: false);
            anchor.transform.localPosition = new Vector3(0, 0, 10);
            anchors.Add(anchor.transform);
            constraints.Add(anchor.AddComponent<PositionerConstraint>());
        }
        // The model is positioned before the constraint loop, so that loop sees its final
        // position. Every constraint receives the same model and the full list of three
        // constraints.
        model.transform.localPosition = new Vector3(200, 30, 10);
        foreach (var c in constraints) c.UpdateConstrainDistances(model.transform, constraints);
        var avg = Obj("TrackedModel", world, ui: false).AddComponent<AveragedPositioning>();
        avg.transforms = anchors;
        // With the anchors above, the mean is (200, 33.33, 10); it is set before UpdateVectors
        // runs.
        avg.transform.position = (anchors[0].position + anchors[1].position + anchors[2].position) / 3; // its tracked pose, as captured in the editor
        avg.UpdateVectors();

        // UI
        var canvas = Obj("Canvas");
        // The EventSystem is a root object and is handed to BulletManager below.
        var es = Root<EventSystem>("EventSystem");
        var bullets = Obj("BulletManager", canvas).AddComponent<BulletManager>();
        bullets.eventSystem = es;
        bullets.actionDelay = 0.2f;
        // The bullet starts inactive at alpha 0, and its AlphaPopper2 can fade it in with Pop.
        var bullet = Img("Bullet", bullets.gameObject, 0, false);
        bullet.gameObject.AddComponent<AlphaPopper2>();
        bullets.bullet = bullet.transform;

        var timer = Obj("Timer", canvas).AddComponent<TimerTextManager>();
        timer.timeMinutesObjects.Add(Txt("Minutes", timer.gameObject));
        timer.timeSecondsObjects.Add(Txt("Seconds", timer.gameObject));
        // The timer text changes only through TimeManager's onTimeUpdated event; TimerTextManager
        // keeps no link to the manager itself.
        time.onTimeUpdated.AddListener(timer.OnTimeUpdated);

        var states = Obj("GameState", canvas).AddComponent<GameStateShower>();
        // Of the five state texts, only PausedState starts active.
        states.startState = Txt("PlayingState", states.gameObject, "Playing", false).gameObject;
        states.pausedState = Txt("PausedState", states.gameObject, "Paused").gameObject;
        states.resetState = Txt("ClearedState", states.gameObject, "Ready", false).gameObject;
        states.failedState = Txt("FailedState", states.gameObject, "Time's up", false).gameObject;
        states.completedState = Txt("CompletedState", states.gameObject, "Escaped!", false).gameObject;
        // Confetti is a child of CompletedState, so it stays inactive until that state object is
        // shown.
        var confetti = Obj("Confetti", states.completedState).AddComponent<ConfettiExplosion>();
        confetti.original = Host.Prefab(() => {
            var p = Add<ConfettiPiece>("ConfettiPiece");
            p.image = p.gameObject.AddComponent<Image>();
            // This cast is valid because Add created a UI object.
            p.transform = (RectTransform)p.gameObject.transform;
            // Shooting and dropping ramp from 0 to 1, while size and alpha fade from 1 to 0.
            p.shootCurve = Ramp(); p.dropCurve = Ramp(); p.sizeCurve = Fade(); p.alphaCurve = Fade();
            return p;
        });
        confetti.pieces = 12;
        confetti.minShootDistance = 100; confetti.maxShootDistance = 300;
        confetti.minDropDistance = 50; confetti.maxDropDistance = 200;
        confetti.minSize = 5; confetti.maxSize = 15;
        confetti.minDuration = 1; confetti.maxDuration = 2;
        // The pieces' colours range from red to blue, with full alpha at both ends.
        confetti.colorRange.SetKeys(new[] { new GradientColorKey(Color.red, 0), new GradientColorKey(Color.blue, 1) }, new[] { new GradientAlphaKey(1, 0), new GradientAlphaKey(1, 1) });

        var hint = Txt("HintText", canvas);
        // The InputField lives on an inactive child of the hint text; HintChanger gets that child
        // as its editField.
        var hintEdit = Obj("HintEdit", hint.gameObject, false);
        hintEdit.AddComponent<InputField>();
        hint.gameObject.AddComponent<HintChanger>().editField = hintEdit;

        // The chat: ChatScreen's object stays active; its ChatPanel shows while the chat is open.
        var chat = Obj("ChatScreen", canvas).AddComponent<ChatScreen>();
        // Active only for the controller, so a client starts with the chat closed.
        var chatPanel = Obj("ChatPanel", chat.gameObject, controller);
        var messages = Obj("Messages", chatPanel);
        chat.messagesRoot = messages.transform;
        // ScrollHack works on the Messages rect, which is the same object the chat adds its
        // messages to.
        chat.gameObject.AddComponent<ScrollHack>().container = (RectTransform)messages.transform;
        // A single clip is shared by all three balloon prefabs.
        var ping = Clip("message");
        // Each call builds a separate prefab under the given name. isController is captured from
        // the role, and the "-1 min" cost text starts hidden.
        Func<string, ChatMessageBalloon> balloon = name => Host.Prefab(() => {
            var b = Obj(name).AddComponent<ChatMessageBalloon>();
            b.isController = controller;
            b.messageField = Txt("Message", b.gameObject);
            b.costField = Txt("Cost", b.gameObject, "-1 min", false);
            b.messageSound = ping;
            return b;
        });
        chat.prefabVader = balloon("FatherBalloon");
        chat.prefabPlayer = balloon("PlayerBalloon");
        chat.prefabNotification = balloon("NotificationBalloon");
        // ScannerManager gets the ChatPanel object itself, not the ChatScreen component.
        Obj("ScannerManager", canvas).AddComponent<ScannerManager>().chatPanel = chatPanel;

        var flash = Img("Flash", canvas, 0).gameObject.AddComponent<Flash>();
        flash.image = flash.GetComponent<Image>();
        flash.maxAlpha = 1;
        // Bump peaks at curve time 0.2 and ends at 0, so the flash comes back to invisible.
        flash.alphaCurve = Bump();
        flash.duration = 0.5f;
        // Inactive and at alpha 0; it is passed to PartyManager as uiFlashContainer.
        var uiFlash = Img("UIFlash", canvas, 0, false);
        uiFlash.gameObject.AddComponent<AlphaPopper2>();
        var party = Obj("PartyManager", canvas).AddComponent<PartyManager>();
        party.uiFlashContainer = uiFlash;
        // FlashPrefab fills both spriteRenderer and image, but each of these objects has only one
        // of the two: the world flash has a SpriteRenderer and the UI piece has an Image.
        party.originalFlash = Host.Prefab(() => FlashPrefab(Root<SpriteRenderer>("WorldFlash").gameObject));
        party.originalUIFlash = Host.Prefab(() => FlashPrefab(Img("UIFlashPiece", null).gameObject));
        party.originalConfetti = Host.Prefab(() => {
            var ps = Root<ParticleSystem>("ConfettiBurst");
            ps.duration = 2;
            ps.gameObject.AddComponent<ConfettiScript>();
            return ps;
        });
        Img("Spinner", canvas).gameObject.AddComponent<RotateScript>();
        var logo = Img("Logo", canvas).gameObject.AddComponent<RandomFlyScript>();
        logo.positionScale = new Vector3(5, 5, 0);
        // The line connects the 3D model to the hint text's rect, with a thickness of 2.
        var line = Img("ModelLine", canvas).gameObject.AddComponent<UI2GO_Line>();
        line.go = model;
        line.ui = (RectTransform)hint.transform;
        line.thickness = 2;

        // Controller-only panel: the room controls
        var cpanel = Obj("ControllerPanel", canvas);
        // This panel's RoleEnablerController lists only CONTROLLER; the player panel's lists only
        // CLIENT.
        cpanel.AddComponent<RoleEnablerController>().enabledForRoles.Add(GameRole.CONTROLLER);
        var shower = Txt("StateText", cpanel).gameObject.AddComponent<EscapeRoomStateShower>();
        shower.field = shower.GetComponent<Text>();
        shower.playingColor = Color.green; shower.pausedColor = Rgb(1, .6f, 0); shower.clearedColor = Color.white;
        shower.completedColor = Color.blue; shower.failedColor = Color.red;
        var mods = Txt("TimeModifications", cpanel).gameObject.AddComponent<TimeModificationTracker>();
        mods.timeModificationsText = mods.GetComponent<Text>();
        // The same tracker object is both a text on the controller panel and TimeManager's
        // timeModificationTracker.
        time.timeModificationTracker = mods;
        var reset = Img("ResetButton", cpanel).gameObject.AddComponent<TimedButton>();
        reset.buttonImage = reset.GetComponent<Image>();
        reset.pressHoldTime = 1; reset.feedbackTime = 0.5f;
        reset.defaultColor = Color.white; reset.activatingColor = Rgb(1, .6f, 0); reset.readyColor = Color.green;
        reset.activatedColor = Color.blue; reset.failedColor = Color.red;
        // The EscapeRoomManager is looked up through Get when the button activates, not through a
        // reference captured while building.
        reset.onActivated.AddListener(() => EscapeRoomManager.Get().SendResetEscapeRoomMessage());
        var photos = Obj("PhotoScreen", cpanel).AddComponent<ReceivedPhotoScreen>();
        // The cast works because Obj makes UI objects by default.
        photos.photoContainer = (RectTransform)Obj("Photos", photos.gameObject).transform;
        photos.photoPreviewTemplatePrefab = Host.Prefab(() => {
            var p = Obj("PhotoPreview").AddComponent<PhotoPreviewController>();
            p.photo = Img("Photo", p.gameObject);
            p.progress = Img("Progress", p.gameObject);
            return p.gameObject;
        });
        // The toggle's target is the PhotoScreen object, which starts active.
        Obj("PhotosToggle", cpanel).AddComponent<ToggleActive>().toToggle = photos.gameObject;

        // Player-only panel: the scanner screen with the scan and action buttons
        var ppanel = Obj("PlayerPanel", canvas);
        ppanel.AddComponent<RoleEnablerController>().enabledForRoles.Add(GameRole.CLIENT);
        var scanner = Obj("ScannerScreen", ppanel);
        Shaker(scanner, 20);
        var swipe = scanner.AddComponent<SwipeEvent>();
        // A left swipe opens the chat and a right swipe closes it, both through the ScannerManager
        // found at swipe time, which is the same route the two action buttons below use.
        swipe.triggerPercentDistance = 0.3f; swipe.triggerPercentWindowWidth = 0.3f;
        swipe.swipeLeft.AddListener(() => ScannerManager.Get().OnButtonPress(ButtonAction.OPEN_CHAT));
        swipe.swipeRight.AddListener(() => ScannerManager.Get().OnButtonPress(ButtonAction.CLOSE_CHAT));
        var cam = Add<RawImage>("CameraView", scanner).gameObject.AddComponent<DeviceCamera>();
        cam.rawImage = cam.GetComponent<RawImage>();
        cam.webcamTransform = (RectTransform)cam.transform;
        cam.height = 1080;
        // Starts hidden; the scan button's capture start and stop events switch it on and off.
        var scanning = Txt("Scanning", scanner, "Scanning...", false).gameObject;
        var scan = Img("ScanButton", scanner).gameObject.AddComponent<ScanButton>();
        // The start sound is 1 s long; the press and stop sounds keep the 0.3 s default.
        scan.onPress = Clip("scan-press"); scan.onStart = Clip("scan-start", 1); scan.onStop = Clip("scan-stop");
        scan.onStartCapture.AddListener(() => scanning.SetActive(true));
        scan.onStopCapture.AddListener(() => scanning.SetActive(false));
        var open = Img("OpenChatButton", scanner);
        open.gameObject.AddComponent<ActionButton>().actionOnClick = ButtonAction.OPEN_CHAT;
        // The unread indicator is a child of the open-chat button, starts at alpha 0 and is faded
        // by AlphaPopper2; ChatScreen holds it.
        var unread = Img("UnreadIndicator", open.gameObject, 0);
        unread.gameObject.AddComponent<AlphaPopper2>();
        chat.unreadIndicator = unread.gameObject;
        Img("CloseChatButton", scanner).gameObject.AddComponent<ActionButton>().actionOnClick = ButtonAction.CLOSE_CHAT;
        var battery = Obj("Battery", scanner).AddComponent<Battery>();
        battery.indicator = (RectTransform)Img("BatteryLevel", battery.gameObject).transform;
        battery.status = Img("BatteryStatus", battery.gameObject);
        // Three named blank sprites, so Commands.Show can tell which battery status is being
        // shown.
        battery.chargingStatus = Blank("charging"); battery.fullStatus = Blank("full"); battery.dischargingStatus = Blank("discharging");
        battery.maxHeight = 40;
        var torch = Obj("Flashlight", scanner).AddComponent<FlashlightManager>();
        torch.frequencyText = Txt("FlashlightSpeed", torch.gameObject);
        torch.frequencyImage = Img("FlashlightLight", torch.gameObject, 0);
        torch.speed = 4;
    }

    /// <summary>
    /// Both shake curves are Bump, so each shake rises and settles back to rest. Only baseStrength
    /// differs between callers, and Build ignores the returned object.
    /// </summary>
    static GameObject Shaker(GameObject g, float strength) {
        var s = g.AddComponent<Shaker>();
        s.directionalShakeCurve = Bump();
        s.perpendicularShakeCurve = Bump();
        s.duration = 0.5f;
        s.baseStrength = strength;
        s.perpendicularStrength = 0.3f;
        return g;
    }

    /// <summary>
    /// Sets up the shared flash settings on an existing object: alpha falls from 1 to 0 while size
    /// grows from 0 to 1, in white.
    /// </summary>
    static FlashScript FlashPrefab(GameObject g) {
        var f = g.AddComponent<FlashScript>();
        f.spriteRenderer = g.GetComponent<SpriteRenderer>();
        f.image = g.GetComponent<Image>();
        f.alphaEasing = Fade();
        f.sizeEasing = Ramp();
        f.color = Color.white;
        return f;
    }
}
