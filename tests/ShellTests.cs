/*
 * Exercises the AR shell and the scene scripts by building each scene by hand from bare
 * GameObjects and components. It then drives the scene through UnityHost with frames, timed runs,
 * touches, keys, device orientation and tracker status. Most tests call UnityHost.Reset first so
 * state does not carry over between them. Assertions read back transforms, active flags, renderer
 * and material state, PlayerPrefs, the log and the immediate-mode GUI text.
 */
using System.Linq;
using BELTALIX.TowerDefence;
using UnityEngine;
using Xunit;

/// <summary>
/// The AR shell and the scene scripts, each in the small scene a Unity scene would hold.
/// </summary>
public class ShellTests
{
    /// <summary>
    /// Returns a deactivated object. Components added to it do not get Awake or OnEnable until the
    /// test has set their fields and activates it.
    /// </summary>
    static GameObject Inactive(string name)
    {
        var go = new GameObject(name);
        go.SetActive(false);
        return go;
    }

    /// <summary>
    /// The MainCamera tag lets Camera.main find this camera. Placed at (0, 100, -100) and looking
    /// at the origin, it views the ground at an angle, so WorldToScreenPoint can turn ground points
    /// into touch positions.
    /// </summary>
    static Camera MainCamera()
    {
        var cam = new GameObject("Main Camera");
        cam.tag = "MainCamera";
        cam.transform.position = new Vector3(0f, 100f, -100f);
        cam.transform.LookAt(Vector3.zero);
        return cam.AddComponent<Camera>();
    }

    /// <summary>
    /// Names of the anchors that are themselves active, kept in argument order, so an assertion
    /// compares the exact set of screens shown.
    /// </summary>
    static string[] Shown(params GameObject[] anchors)
    {
        return anchors.Where(a => a.activeSelf).Select(a => a.name).ToArray();
    }

    [Fact]
    public void ScreensSwitchOnRequestGoBackOnEscapeAndFollowTheOrientation()
    {
        UnityHost.Reset();
        // All seven anchors start active. After the first frame the handler is expected to leave
        // only the tracking one shown.
        var anchors = new[] { "TrackingAnchor", "ProcessingAnchor", "CreditsAnchor", "BackAnchor", "TutorialAnchor", "SettingsAnchor", "LatestPictureAnchor" }
            .Select(n => new GameObject(n)).ToArray();
        var handler = new GameObject("GUI").AddComponent<GUIHandler>();
        var button = new GameObject("CreditsButton");
        button.AddComponent<ChangeGUIState>().targetState = GUIHandler.States.Credits;
        var rotating = new GameObject("Rotating").transform;
        rotating.gameObject.AddComponent<RotateForOrientation>();
        UnityHost.Orientation = DeviceOrientation.LandscapeLeft;
        UnityHost.Frame();
        Assert.Equal(new[] { "TrackingAnchor" }, Shown(anchors));
        button.SendMessage("OnClick");
        UnityHost.Frame();
        // The click is only recorded at first: the state still reads Tracking in the frame the
        // message was sent, and the Credits screen appears one frame later.
        Assert.Equal(GUIHandler.States.Tracking, handler.State);
        UnityHost.Frame();
        Assert.Equal(new[] { "CreditsAnchor" }, Shown(anchors));
        UnityHost.Key(KeyCode.Escape);
        UnityHost.Run(0.1f);
        Assert.Equal(new[] { "TrackingAnchor" }, Shown(anchors));
        // FaceUp is not a screen orientation, so the GUI keeps LandscapeLeft and that
        // orientation's exact stored rotation.
        UnityHost.Orientation = DeviceOrientation.FaceUp;
        UnityHost.Run(0.5f);
        Assert.Equal(DeviceOrientation.LandscapeLeft, handler.guiOrientation);
        Assert.Equal(GUIHandler.rotations[DeviceOrientation.LandscapeLeft], rotating.localRotation);
        UnityHost.Orientation = DeviceOrientation.PortraitUpsideDown;
        UnityHost.Run(0.2f);
        // At 0.2 seconds the turn to upside down is still in progress, with z between 120 and 140
        // degrees. By 0.5 seconds it has settled on the stored rotation.
        Assert.InRange(rotating.localEulerAngles.z, 120f, 140f);
        UnityHost.Run(0.3f);
        Assert.Equal(GUIHandler.rotations[DeviceOrientation.PortraitUpsideDown], rotating.localRotation);
    }

    [Fact]
    public void LeftHandedGuiMirrorsTheChildrenAndSwapsWhenThePrefChanges()
    {
        UnityHost.Reset();
        var panel = Inactive("Panel");
        panel.AddComponent<GUIMirror>();
        var button = new GameObject("Button");
        button.transform.parent = panel.transform;
        button.transform.localPosition = new Vector3(120f, 10f, 0f);
        // The button sits on the right at x = 120, anchored bottom right, with a pressed offset of
        // +2 on x. This gives each mirrored field a sign to check.
        button.AddComponent<UIAnchor>().side = UIAnchor.Side.BottomRight;
        button.AddComponent<UIButtonOffset>().pressed = new Vector3(2f, -2f, 0f);
        var toggle = new GameObject("Toggle");
        toggle.AddComponent<SettingsPlayerPrefUpdate>().key = "leftHanded";
        panel.SetActive(true);
        UnityHost.Frame();
        // On activation the single child becomes two children, one per hand, told apart by their
        // name suffix.
        var left = panel.transform.FindChild("Button_LeftHanded");
        var right = panel.transform.FindChild("Button_RightHanded");
        Assert.Equal(new Vector3(-120f, 10f, 0f), left.localPosition);
        Assert.Equal(UIAnchor.Side.BottomLeft, left.GetComponent<UIAnchor>().side);
        Assert.Equal(-2f, left.GetComponent<UIButtonOffset>().pressed.x);
        Assert.False(left.gameObject.activeSelf);
        Assert.True(right.gameObject.activeSelf);
        toggle.SendMessage("OnActivate", true);
        Assert.Equal(1, PlayerPrefs.GetInt("leftHanded"));
        // The panel is switched off and on so the mirror reads the new pref when it is enabled
        // again.
        panel.SetActive(false);
        panel.SetActive(true);
        Assert.True(left.gameObject.activeSelf);
        Assert.False(right.gameObject.activeSelf);
    }

    [Fact]
    public void TrackingHintFadesInAfterTenSecondsAndOutOnceTracked()
    {
        UnityHost.Reset();
        new GameObject("GUI").AddComponent<GUIHandler>();
        var target = new GameObject("Target");
        var trackable = target.AddComponent<TrackableBehaviour>();
        target.AddComponent<DefaultTrackableEventHandler>();
        var hint = Inactive("Hint");
        var alpha = hint.AddComponent<UIPanelAlpha>();
        var fade = hint.AddComponent<Animation>();
        hint.AddComponent<HideWhenTracking>();
        hint.SetActive(true);
        Assert.Equal(0f, alpha.alpha);
        // The hint starts at alpha 0. 9.9 seconds pass with no fade played, and 0.2 more cross the
        // ten-second mark.
        UnityHost.Run(9.9f);
        Assert.Null(fade.lastPlayed);
        UnityHost.Run(0.2f);
        Assert.Equal("FadePanelIn", fade.lastPlayed);
        UnityHost.SetStatus(trackable, TrackableBehaviour.Status.TRACKED);
        UnityHost.Frame();
        Assert.Equal("FadePanelOut", fade.lastPlayed);
        UnityHost.SetStatus(trackable, TrackableBehaviour.Status.NOT_FOUND);
        // NOT_FOUND after TRACKED is expected to clear the flag on GUIHandler.instance, the
        // handler created at the start of this test.
        Assert.False(GUIHandler.instance.isTracking);
    }

    [Fact]
    public void TrackedContentShowsWhenFoundAndWordsLoseTheirMeshWhileTheTrackerRuns()
    {
        UnityHost.Reset();
        var target = new GameObject("Target");
        var trackable = target.AddComponent<TrackableBehaviour>();
        trackable.trackableName = "stones";
        target.AddComponent<WireframeTrackableEventHandler>();
        var content = new GameObject("Content", typeof(MeshRenderer), typeof(SphereCollider), typeof(WireframeBehaviour));
        content.transform.parent = target.transform;
        content.SetActive(false);
        UnityHost.Frame();
        // The content starts inactive. NOT_FOUND is expected to switch off its renderer, collider
        // and wireframe. DETECTED counts as found: it switches all three on and logs the
        // trackable's name.
        UnityHost.SetStatus(trackable, TrackableBehaviour.Status.NOT_FOUND);
        Assert.False(content.GetComponent<Renderer>().enabled || content.GetComponent<Collider>().enabled || content.GetComponent<WireframeBehaviour>().enabled);
        UnityHost.SetStatus(trackable, TrackableBehaviour.Status.DETECTED);
        Assert.True(content.GetComponent<Renderer>().enabled && content.GetComponent<Collider>().enabled && content.GetComponent<WireframeBehaviour>().enabled);
        Assert.Contains("Trackable stones found", UnityHost.Log);

        var kept = Word();
        // Only words activated after the tracker is flagged as running are stripped. The word made
        // just before serves as the comparison.
        UnityHost.TrackerRunning = true;
        var word = Word();
        // A frame runs before the checks so the removals have taken effect.
        UnityHost.Frame();
        Assert.NotNull(kept.GetComponent<MeshRenderer>());
        Assert.Null(word.GetComponent<MeshRenderer>());
        Assert.Null(word.transform.FindChild("Text"));
    }

    static GameObject Word()
    {
        var word = Inactive("Word");
        word.AddComponent<MeshRenderer>();
        new GameObject("Text").transform.parent = word.transform;
        word.AddComponent<TurnOffWordBehaviour>();
        word.SetActive(true);
        return word;
    }

    [Fact]
    public void DebugButtonHidesAndShowsTheObjectsTaggedHide()
    {
        UnityHost.Reset();
        // SettingsUpdater is created first because the check reads hideAll through its static
        // Instance.
        new GameObject("Settings").AddComponent<SettingsUpdater>();
        var hidden = new GameObject("Hidden", typeof(MeshRenderer));
        hidden.tag = "Hide";
        var button = new GameObject("Debug", typeof(DebugGUIControl));
        button.SendMessage("OnClick");
        Assert.True(SettingsUpdater.Instance.hideAll);
        Assert.False(hidden.renderer.enabled);
        button.SendMessage("OnClick");
        Assert.True(hidden.renderer.enabled);
    }

    [Fact]
    public void ScrollerTweensEachItemInThenOutEveryInterval()
    {
        UnityHost.Reset();
        var scroller = Inactive("Scroller").AddComponent<AutoItemScroller>();
        // Start and end are 20 apart on x, with the centre left at the origin. Positions of -10,
        // -5, 5 and 10 therefore show how far each item is along its tween.
        scroller.tweenStart = new GameObject("Start").transform;
        scroller.tweenCenter = new GameObject("Center").transform;
        scroller.tweenEnd = new GameObject("End").transform;
        scroller.tweenStart.position = new Vector3(-10f, 0f, 0f);
        scroller.tweenEnd.position = new Vector3(10f, 0f, 0f);
        var items = Enumerable.Range(0, 2).Select(i => new GameObject("Item" + i).transform).ToArray();
        foreach (var item in items)
        {
            item.parent = scroller.transform;
            item.position = new Vector3(0f, 5f, 0f);
        }
        scroller.gameObject.SetActive(true);
        UnityHost.Frame();
        Assert.Equal(new Vector3(-10f, 0f, 0f), items[1].position);
        UnityHost.Run(1.8f);
        // A precision of 0 rounds both values to whole units, so only the rough point along each
        // tween is tested.
        Assert.Equal(5f, items[0].position.x, 0);
        Assert.Equal(-5f, items[1].position.x, 0);
        UnityHost.Run(1.2f);
        Assert.Equal(-5f, items[0].position.x, 0);
        Assert.Equal(5f, items[1].position.x, 0);
    }

    [Fact]
    public void ThreeFingerTapTogglesTheMoveAndTheObjectFollowsTheFinger()
    {
        UnityHost.Reset();
        var cam = MainCamera();
        var probe = Inactive("Probe");
        var move = probe.AddComponent<MoveLightProbe>();
        move.enabled = false;
        probe.AddComponent<ActivateMoveOnTouch>();
        probe.SetActive(true);
        UnityHost.Frame();
        // The taps are aimed at the origin's screen point, where the probe stands.
        var tap = new Touch { position = cam.WorldToScreenPoint(Vector3.zero), phase = TouchPhase.Began };
        UnityHost.Touches(tap, tap, tap);
        UnityHost.Frame();
        Assert.True(move.enabled);
        // A single moving finger is expected to bring the probe to the ground point under that
        // finger.
        UnityHost.Touches(new Touch { position = cam.WorldToScreenPoint(new Vector3(20f, 0f, 10f)), phase = TouchPhase.Moved });
        UnityHost.Frame();
        Assert.True(Vector3.Distance(new Vector3(20f, 0f, 10f), probe.transform.position) < 0.01f);
        tap.position = cam.WorldToScreenPoint(probe.transform.position);
        UnityHost.Touches(tap, tap, tap);
        UnityHost.Frame();
        Assert.False(move.enabled);
        // After a half-second pause, one three-finger tap is expected to leave the move off.
        UnityHost.Run(0.5f);
        UnityHost.Touches(tap, tap, tap);
        UnityHost.Frame();
        Assert.False(move.enabled);
        // A double tap later toggles it again.
        UnityHost.Touches(tap, tap, tap);
        UnityHost.Frame();
        Assert.True(move.enabled);
    }

    [Fact]
    public void SmallBehavioursTurnTintTimeLogAndSetUp()
    {
        UnityHost.Reset();
        var cam = MainCamera();
        cam.gameObject.AddComponent<CameraPositionOutput>();
        var lookAt = new GameObject("LookAt");
        var lod = new GameObject("Lod").AddComponent<LodCamera>();
        lod.lookAt = lookAt;
        var facing = new GameObject("Facing").AddComponent<FaceObjectByFactor>();
        facing.target = new GameObject("Target").transform;
        facing.target.position = new Vector3(10f, 5f, 0f);
        facing.factor = 0.5f;
        var tinted = Inactive("Tinted");
        new GameObject("Part", typeof(MeshRenderer)).transform.parent = tinted.transform;
        tinted.AddComponent<MeshRenderer>();
        tinted.AddComponent<ChangeRenderQueue>().renderQueueModification = 10;
        var timer = Inactive("Timer").AddComponent<DisableComponentForSeconds>();
        // The timer switches the facing behaviour off for one second, bracketed by the checks
        // before and after Run(1f). After that the timer disables itself.
        timer.componentToDisable = facing;
        timer.time = 1f;
        var setup = Inactive("Setup").AddComponent<GameSetup>();
        setup.spot = new GameObject("Spot");
        setup.directional = Inactive("Directional");
        var webCam = new GameObject("ARCamera").AddComponent<WebCamBehaviour>();
        tinted.SetActive(true);
        timer.gameObject.SetActive(true);
        setup.gameObject.SetActive(true);
        UnityHost.Frame();
        // CameraPositionOutput logs the frame number and the camera position with ten decimals.
        Assert.Contains(UnityHost.Log, l => l.StartsWith("cameraData: frame: 1 pos: (0.0000000000, 100.0000000000, -100.0000000000)"));
        // 2010 is Unity's geometry queue of 2000 raised by the modification of 10, on the root and
        // its child alike.
        Assert.All(tinted.GetComponentsInChildren<Renderer>(), r => Assert.Equal(2010, r.material.renderQueue));
        Assert.False(setup.spot.activeSelf);
        Assert.True(setup.directional.activeSelf);
        Assert.NotNull(webCam.GetComponent<Camera>());
        Assert.False(facing.enabled);
        UnityHost.Run(1f);
        Assert.True(facing.enabled);
        Assert.False(timer.enabled);
        UnityHost.Frame();
        // The target lies along +x from the origin, a 90 degree yaw, and the factor of 0.5 gives
        // 45 after this frame.
        Assert.Equal(45f, facing.transform.eulerAngles.y, 1);
        // The LOD camera is expected to move back and forth along z between 0 and 20 while keeping
        // its forward aimed at the look-at object.
        Assert.Equal(Mathf.PingPong(Time.time, 2f) * 10f, lod.transform.position.z, 3);
        Assert.True(Vector3.Distance(lod.transform.forward, (lookAt.transform.position - lod.transform.position).normalized) < 0.001f);
    }

    [Fact]
    public void SpawnPointLightsInTheWaveColourForFiveSeconds()
    {
        UnityHost.Reset();
        var point = new GameObject("SpawnPoint", typeof(EnemySpawnPoint));
        var light = new GameObject("Light", typeof(Projector)).GetComponent<Projector>();
        light.transform.parent = point.transform;
        UnityHost.Frame();
        point.SendMessage("SetColor", Color.red);
        point.SendMessage("SetSpawning", true);
        UnityHost.Frame();
        Assert.True(light.enabled);
        Assert.Equal(Color.red, light.material.GetColor("_Color"));
        // The far clip plane is only held to a range, so the light's exact reach is not fixed by
        // the test.
        Assert.InRange(light.farClipPlane, 30f, 90f);
        UnityHost.Run(5.1f);
        Assert.False(light.enabled);
    }

    [Fact]
    public void GaugeShowsTheFrameSetByIndexReversed()
    {
        UnityHost.Reset();
        var gauge = new GameObject("Gauge", typeof(MeshRenderer)).AddComponent<GaugeTiledTexture>();
        gauge.SetIndex(1);
        UnityHost.Frame();
        var material = gauge.GetComponent<Renderer>().material;
        // A scale of 0.2 gives five frames across. Index 1 counted from the right end is frame 3,
        // at offset (5 - 1 - 1) * 0.2 = 0.6.
        Assert.Equal(0.2f, material.mainTextureScale.x, 3);
        Assert.Equal(0.6f, material.mainTextureOffset.x, 3);
    }

    [Fact]
    public void GranadeFliesItsArcAndDamagesEnemiesNearWhereItLands()
    {
        var scene = Play.Started();
        // Near and beside share x = 10, where the grenade comes down. Far stands 20 units further
        // on.
        var near = Play.Enemy<Alien>(scene, 0, 10f, 0f);
        var beside = Play.Enemy<Alien>(scene, 0, 10f, 0f);
        var far = Play.Enemy<Alien>(scene, 0, 30f, 0f);
        UnityHost.Frame();
        var granade = ((GameObject)Object.Instantiate(scene.granade)).GetComponent<Granade>();
        // A sound is set on the explosion prefab so the later null check shows that the spawned
        // copy lost it.
        scene.explosion.GetComponent<Detonator>().explosionSound = AudioClip.Create("bang", 100, 1, 100, false);
        // Up 5 and across 2 from x = 8: it lands about 2 further on, a quarter second later, by the near alien.
        granade.SetVelocity(new Vector3(2f, 5f, 0f), new Vector3(8f, 0f, 0f));
        UnityHost.Frame();
        Assert.True(granade.transform.position.y > 0f);
        UnityHost.Run(0.5f);
        // Assert.False on the grenade passes once it is destroyed, through Unity's bool conversion
        // on objects.
        Assert.False(granade);
        Assert.InRange(near.health, -100f, 29f);
        // Aliens start at 30 health, as the untouched far one shows, so the near one must have
        // lost more than a point.
        Assert.Equal(30f, far.health);
        // Touching two enemies at once, it explodes once.
        Assert.Equal(near.health, beside.health);
        Assert.Single(WorldObjectManager.playerUnitsContainer.GetComponentsInChildren<Detonator>());
        // Only a grenade flagged to play sound keeps its explosion's sound.
        Assert.Null(WorldObjectManager.playerUnitsContainer.GetComponentInChildren<Detonator>().explosionSound);
    }

    [Fact]
    public void TestGuiSpawnsAndCountsShowsFpsAndBouncesTheCamera()
    {
        UnityHost.Reset();
        var cam = MainCamera();
        var gui = Inactive("TestGUI").AddComponent<TestGUI>();
        // Five plain prefabs fill the object list. The Spawn Ciccio button spawns the one at index
        // 1, which shows up as Unit1(Clone).
        gui.objects = Enumerable.Range(0, 5).Select(i => UnityHost.Prefab("Unit" + i)).ToArray();
        gui.particles = UnityHost.Prefab("Particles");
        gui.particles.AddComponent<ParticleSystem>();
        gui.gameObject.SetActive(true);
        UnityHost.Frame();
        Assert.Contains("Spawn Ciccio 0", UnityHost.Gui);
        UnityHost.ClickGui("Spawn Ciccio");
        UnityHost.ClickGui("Spawn Particles");
        UnityHost.Frame();
        UnityHost.Frame();
        Assert.Contains("Spawn Ciccio 1", UnityHost.Gui);
        Assert.NotNull(GameObject.Find("Unit1(Clone)"));
        Assert.True(Play.All<ParticleSystem>().Single().loop);
        UnityHost.Run(0.6f);
        // The first GUI line carries an FPS reading after its first five characters. After 0.6
        // seconds it is expected to read 30 to two decimals.
        Assert.Equal(30f, float.Parse(UnityHost.Gui[0].Substring(5), System.Globalization.CultureInfo.InvariantCulture), 2);
        // The camera is expected to bounce on y between 10 and 110, moving 30 units a second.
        Assert.Equal(10f + Mathf.PingPong(Time.time * 30f, 100f), cam.transform.position.y, 3);
    }

    [Fact]
    public void UnitTestScenesSpawnTheirUnitsAtStartAndOnRespawn()
    {
        // GameScene.Build supplies the tower and monster prefabs. The start command is never given
        // here.
        var scene = GameScene.Build();
        var players = Inactive("PlayerUnitTest").AddComponent<PlayerUnitTest>();
        // Tower prefab index 2 is the GatlingTurret that the counts below look for.
        players.prefab = scene.control.towers[2];
        players.spawnsCounter = 3;
        var enemies = Inactive("EnemyUnitTest").AddComponent<EnemyUnitTest>();
        enemies.prefab = scene.game.monsters[0];
        enemies.spawnsCounter = 4;
        enemies.destination = new GameObject("Goal").transform;
        players.gameObject.SetActive(true);
        enemies.gameObject.SetActive(true);
        UnityHost.Frame();
        Assert.Equal(3, Play.All<GatlingTurret>().Count(t => t.isPlaced));
        Assert.Equal(4, WorldObjectManager.EnemyWavesContainer.Cast<Transform>().Count(t => t.GetComponent<Alien>().destination == enemies.destination));
        // Calling Spawn again adds another spawnsCounter turrets, so 3 + 3 = 6.
        players.Spawn();
        UnityHost.Frame();
        Assert.Equal(6, Play.All<GatlingTurret>().Length);
    }
}
