using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Jobs 10-18: the AR shell and the scene scripts, each in the small scene a Unity scene would hold.
/// </summary>
public class ShellTests
{
    static GameObject Inactive(string name)
    {
        var go = new GameObject(name);
        go.SetActive(false);
        return go;
    }

    static Camera MainCamera()
    {
        var cam = new GameObject("Main Camera");
        cam.tag = "MainCamera";
        cam.transform.position = new Vector3(0f, 100f, -100f);
        cam.transform.LookAt(Vector3.zero);
        return cam.AddComponent<Camera>();
    }

    static string[] Shown(params GameObject[] anchors)
    {
        return anchors.Where(a => a.activeSelf).Select(a => a.name).ToArray();
    }

    [Fact]
    public void ScreensSwitchOnRequestGoBackOnEscapeAndFollowTheOrientation()
    {
        UnityHost.Reset();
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
        Assert.Equal(GUIHandler.States.Tracking, handler.State);
        UnityHost.Frame();
        Assert.Equal(new[] { "CreditsAnchor" }, Shown(anchors));
        UnityHost.Key(KeyCode.Escape);
        UnityHost.Run(0.1f);
        Assert.Equal(new[] { "TrackingAnchor" }, Shown(anchors));
        UnityHost.Orientation = DeviceOrientation.FaceUp;
        UnityHost.Run(0.5f);
        Assert.Equal(DeviceOrientation.LandscapeLeft, handler.guiOrientation);
        Assert.Equal(GUIHandler.rotations[DeviceOrientation.LandscapeLeft], rotating.localRotation);
        UnityHost.Orientation = DeviceOrientation.PortraitUpsideDown;
        UnityHost.Run(0.2f);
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
        button.AddComponent<UIAnchor>().side = UIAnchor.Side.BottomRight;
        button.AddComponent<UIButtonOffset>().pressed = new Vector3(2f, -2f, 0f);
        var toggle = new GameObject("Toggle");
        toggle.AddComponent<SettingsPlayerPrefUpdate>().key = "leftHanded";
        panel.SetActive(true);
        UnityHost.Frame();
        var left = panel.transform.FindChild("Button_LeftHanded");
        var right = panel.transform.FindChild("Button_RightHanded");
        Assert.Equal(new Vector3(-120f, 10f, 0f), left.localPosition);
        Assert.Equal(UIAnchor.Side.BottomLeft, left.GetComponent<UIAnchor>().side);
        Assert.Equal(-2f, left.GetComponent<UIButtonOffset>().pressed.x);
        Assert.False(left.gameObject.activeSelf);
        Assert.True(right.gameObject.activeSelf);
        toggle.SendMessage("OnActivate", true);
        Assert.Equal(1, PlayerPrefs.GetInt("leftHanded"));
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
        UnityHost.Run(9.9f);
        Assert.Null(fade.lastPlayed);
        UnityHost.Run(0.2f);
        Assert.Equal("FadePanelIn", fade.lastPlayed);
        UnityHost.SetStatus(trackable, TrackableBehaviour.Status.TRACKED);
        UnityHost.Frame();
        Assert.Equal("FadePanelOut", fade.lastPlayed);
        UnityHost.SetStatus(trackable, TrackableBehaviour.Status.NOT_FOUND);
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
        UnityHost.SetStatus(trackable, TrackableBehaviour.Status.NOT_FOUND);
        Assert.False(content.GetComponent<Renderer>().enabled || content.GetComponent<Collider>().enabled || content.GetComponent<WireframeBehaviour>().enabled);
        UnityHost.SetStatus(trackable, TrackableBehaviour.Status.DETECTED);
        Assert.True(content.GetComponent<Renderer>().enabled && content.GetComponent<Collider>().enabled && content.GetComponent<WireframeBehaviour>().enabled);
        Assert.Contains("Trackable stones found", UnityHost.Log);

        var kept = Word();
        UnityHost.TrackerRunning = true;
        var word = Word();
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
        var tap = new Touch { position = cam.WorldToScreenPoint(Vector3.zero), phase = TouchPhase.Began };
        UnityHost.Touches(tap, tap, tap);
        UnityHost.Frame();
        Assert.True(move.enabled);
        UnityHost.Touches(new Touch { position = cam.WorldToScreenPoint(new Vector3(20f, 0f, 10f)), phase = TouchPhase.Moved });
        UnityHost.Frame();
        Assert.True(Vector3.Distance(new Vector3(20f, 0f, 10f), probe.transform.position) < 0.01f);
        tap.position = cam.WorldToScreenPoint(probe.transform.position);
        UnityHost.Touches(tap, tap, tap);
        UnityHost.Frame();
        Assert.False(move.enabled);
        UnityHost.Run(0.5f);
        UnityHost.Touches(tap, tap, tap);
        UnityHost.Frame();
        Assert.False(move.enabled);
    }
}
