/*
 * Builds the whole scene the game runs in, in code, and keeps handles the text runner uses to
 * drive it. Build resets the host and makes the camera, event system, containers, spawn points,
 * no-placement zone and blank shared prefabs. It then adds Game, UIControl and GameUI to a holder
 * that stays inactive until every field they read is filled: base, monsters, towers, spot and
 * screen. The private helpers each make one prefab or screen part, and BuildScreen wires every
 * button to GameUI.Click. After that, Press turns a ground point into a two-frame mouse press, and
 * Describe reads the screen back as one line.
 */
using System.Collections.Generic;
using BELTALIX.TowerDefence;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The game's scene, built as Unity would load it: camera, containers, spawn points, the base's
/// no-placement zone, the object holding Game, UIControl and GameUI with their prefabs, and the
/// screen's panels and buttons. Prefabs are blank placeholders: no meshes, sounds or art.
/// </summary>
public class GameScene
{
    public Game game;
    public UIControl control;
    public GameUI ui;
    public Camera camera;
    /// <summary>
    /// Describe lists smilzo, ciccio, turret and nextWave; start, confirm and cancel are only
    /// clicked.
    /// </summary>
    public Button start, smilzo, ciccio, turret, nextWave, confirm, cancel;
    public GameObject explosion, rail, granade;

    public static GameScene Build()
    {
        UnityHost.Reset();
        var scene = new GameScene();
        var cam = new GameObject("Main Camera");
        cam.tag = "MainCamera";
        // From (0, 150, -150), looking at the origin, the camera sits 150 up and 150 back and
        // looks down at 45 degrees, so ground points near the origin project into view for
        // ScreenPoint and Press.
        cam.transform.position = new Vector3(0f, 150f, -150f);
        cam.transform.LookAt(Vector3.zero);
        scene.camera = cam.AddComponent<Camera>();
        new GameObject("EventSystem", typeof(EventSystem));
        var waves = new GameObject("EnemyWaves").transform;
        var units = new GameObject("PlayerUnits").transform;
        // The manager finds them once per run; a scene built anew hands it its own.
        WorldObjectManager.EnemyWavesContainer = waves;
        WorldObjectManager.playerUnitsContainer = units;
        // Two spawn points mirror each other on the ground at x = 120 and x = -120, each tagged
        // Respawn with a Projector child.
        foreach (float x in new[] { 120f, -120f })
        {
            var spawn = new GameObject("SpawnPoint", typeof(EnemySpawnPoint));
            spawn.tag = "Respawn";
            spawn.transform.position = new Vector3(x, 0f, 0f);
            new GameObject("Light", typeof(Projector)).transform.parent = spawn.transform;
        }
        var zone = new GameObject("BaseZone");
        zone.tag = "NoPlacementZone";
        zone.AddComponent<NoPlacementZone>().radius = 20f;

        // One blank clip of 44100 samples at 44100 Hz on one channel, so one second long; every
        // unit sound below is this same clip.
        AudioClip clip = AudioClip.Create("blank", 44100, 1, 44100, false);
        scene.explosion = Prefab("Explosion", typeof(Detonator));
        scene.rail = Prefab("Rail", typeof(ArrowLine), typeof(MeshRenderer));
        scene.granade = Prefab("Granade", typeof(Granade));
        scene.granade.GetComponent<Granade>().explosion = scene.explosion;
        Trigger(scene.granade, 1f);

        var holder = new GameObject("Game");
        // Inactive first: in Unity a component added to an inactive object gets no Awake until the
        // object is switched on, so Game, UIControl and GameUI wake only after every field below
        // is set.
        holder.SetActive(false);
        scene.game = holder.AddComponent<Game>();
        scene.control = holder.AddComponent<UIControl>();
        scene.ui = holder.AddComponent<GameUI>();
        scene.game.PlayerBaseObject = Base(scene, clip);
        // The alien is made before the list because Mamalien takes this same prefab as its child,
        // so monsters[0] and the Mamalien's child are one object.
        var alien = Alien(scene, clip);
        scene.game.monsters = new[] { alien, Mamalien(scene, clip, alien), FlyingAlien(scene, clip) };
        scene.control.towers = new[] { Smilzo(scene, clip), Ciccio(scene, clip), Gatling(scene, clip) };
        scene.control.placementSpotLight = Spot();
        BuildScreen(scene);
        // Switched on only after BuildScreen, since GameUI's Update writes to the infos and
        // buttons that BuildScreen fills.
        holder.SetActive(true);
        return scene;
    }

    /// <summary>
    /// Makes a host prefab under name and adds each given component type in order; with no types
    /// the object is bare.
    /// </summary>
    private static GameObject Prefab(string name, params System.Type[] components)
    {
        var go = UnityHost.Prefab(name);
        foreach (var type in components)
            go.AddComponent(type);
        return go;
    }

    private static GameObject Child(GameObject parent, string name, Vector3 localPosition, params System.Type[] components)
    {
        var go = UnityHost.Prefab(name, parent);
        go.transform.localPosition = localPosition;
        foreach (var type in components)
            go.AddComponent(type);
        return go;
    }

    private static SphereCollider Trigger(GameObject go, float radius)
    {
        var range = go.AddComponent<SphereCollider>();
        range.isTrigger = true;
        range.radius = radius;
        return range;
    }

    /// <summary>
    /// The body (a collider that clicks and ranges meet) and the range (a trigger) of a unit.
    /// </summary>
    private static void Colliders(GameObject go, float body, float range)
    {
        var collider = go.AddComponent<SphereCollider>();
        // The body is raised 1 above the object's origin.
        collider.center = new Vector3(0f, 1f, 0f);
        collider.radius = body;
        // A range of 0 or less skips the trigger, so the base gets a body only. Where both are
        // made, the body is the first SphereCollider on the object and the range is the second.
        if (range > 0f)
            Trigger(go, range);
    }

    private static Animator Animate(GameObject go, params string[] transitions)
    {
        var animator = go.AddComponent<Animator>();
        // Arguments come in pairs, a bool name then a state: Animate(go, "Puke", "Base
        // Layer.Mamalien_Puke") maps Puke to that state, and Animate(go) adds no transitions. An
        // odd count throws on its last name.
        for (int i = 0; i < transitions.Length; i += 2)
            animator.transitions[transitions[i]] = transitions[i + 1];
        return animator;
    }

    private static void Stats(WorldObject unit, int cost, float hitPoints, float damage, int score, float attackRadius)
    {
        // Order is cost, hit points, damage, score, attack radius: the alien's call costs 0, gives
        // 30 hit points, deals 10, scores 8 and attacks within 8, the same 8 as its range trigger.
        unit.cost = cost;
        unit.hitPoints = hitPoints;
        unit.damage = damage;
        unit.score = score;
        unit.attackRadius = attackRadius;
    }

    private static GameObject Base(GameScene scene, AudioClip clip)
    {
        var go = Prefab("PlayerBase");
        var unit = go.AddComponent<PlayerBaseUnit>();
        Stats(unit, 0, 100f, 0f, 0, 0f);
        unit.explosion = scene.explosion;
        unit.hitSound = clip;
        unit.alarmSpotLight = Child(go, "AlarmLight", new Vector3(0f, 10f, 0f), typeof(Light)).GetComponent<Light>();
        unit.alarmSpotLight.enabled = false;
        // A body of radius 10 and a range of 0: the base gets no trigger.
        Colliders(go, 10f, 0f);
        return go;
    }

    private static GameObject Enemy(string name, float range)
    {
        var go = Prefab(name);
        // Every enemy is tagged Enemy, stops its agent 3 short of a destination, and carries a
        // body of radius 2 and a gauge 6 above it; only the range differs.
        go.tag = "Enemy";
        go.AddComponent<NavMeshAgent>().stoppingDistance = 3f;
        Colliders(go, 2f, range);
        var gauge = Child(go, "Gauge", new Vector3(0f, 6f, 0f), typeof(MeshRenderer));
        gauge.AddComponent<GaugeTiledTexture>();
        return go;
    }

    private static void Enemy(EnemyUnit unit, GameObject go)
    {
        // The Center child sits 2 up and centerHeight repeats that 2; changing only one makes them
        // disagree.
        unit.center = Child(go, "Center", new Vector3(0f, 2f, 0f)).transform;
        unit.centerHeight = 2f;
    }

    private static GameObject Alien(GameScene scene, AudioClip clip)
    {
        var go = Enemy("Alien", 8f);
        // Collider radii scale with the object, so the body of 2 and range of 8 become 1 and 4 in
        // the world, while the attackRadius set below stays 8.
        go.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
        var unit = go.AddComponent<Alien>();
        Stats(unit, 0, 30f, 10f, 8, 8f);
        Enemy(unit, go);
        unit.explosion = scene.explosion;
        unit.attackSounds = new[] { clip };
        Animate(go);
        go.AddComponent<AlienHitColliderControl>();
        return go;
    }

    private static GameObject Mamalien(GameScene scene, AudioClip clip, GameObject alien)
    {
        var go = Enemy("Mamalien", 15f);
        var unit = go.AddComponent<Mamalien>();
        Stats(unit, 0, 200f, 20f, 60, 15f);
        Enemy(unit, go);
        // The child is the alien prefab itself, the same object as monsters[0].
        unit.child = alien;
        unit.explosion = scene.explosion;
        unit.puke = Prefab("Puke", typeof(ParticleSystem));
        unit.growlSound = unit.attackSound = unit.deathSound = clip;
        Animate(go, "Puke", "Base Layer.Mamalien_Puke");
        go.AddComponent<MamalienHitColliderControl>();
        return go;
    }

    private static GameObject FlyingAlien(GameScene scene, AudioClip clip)
    {
        var go = Enemy("FlyingAlien", 20f);
        var unit = go.AddComponent<FlyingAlien>();
        Stats(unit, 0, 80f, 15f, 40, 20f);
        Enemy(unit, go);
        unit.explosion = scene.explosion;
        // The rail is the shared prefab, the same object that Smilzo gets as railGunRenderer.
        unit.railRenderer = scene.rail;
        unit.railJoint = Child(go, "RailJoint", new Vector3(0f, 8f, 0f)).transform;
        unit.attackSound = unit.deathSound = clip;
        Animate(go, "Attack", "Base Layer.Shoot");
        go.AddComponent<FlyingAlienHitColliderControl>();
        return go;
    }

    private static GameObject Smilzo(GameScene scene, AudioClip clip)
    {
        var go = Prefab("Smilzo");
        var unit = go.AddComponent<Smilzo>();
        // Smilzo costs 100 and deals 20; its range trigger below is 30, the same as its attack
        // radius.
        Stats(unit, 100, 100f, 20f, 0, 30f);
        unit.walkSpeed = 10f;
        unit.gun = Child(go, "Gun", new Vector3(0f, 3f, 1f)).transform;
        unit.lookAt = Child(go, "LookAt", new Vector3(0f, 3f, 5f)).transform;
        unit.railGunRenderer = scene.rail;
        unit.attackSound = unit.deathSound = unit.hitSound = clip;
        Animate(go, "Shoot", "Base Layer.Shoot");
        Colliders(go, 2f, 30f);
        go.AddComponent<SmilzoHitColliderControl>();
        return go;
    }

    private static GameObject Ciccio(GameScene scene, AudioClip clip)
    {
        var go = Prefab("Ciccio");
        var unit = go.AddComponent<Ciccio>();
        Stats(unit, 150, 150f, 0f, 0, 30f);
        unit.walkSpeed = 10f;
        unit.granade = scene.granade;
        unit.gunEmitters = new[]
        {
            Child(go, "RightGun", new Vector3(1f, 3f, 0f)).transform,
            Child(go, "LeftGun", new Vector3(-1f, 3f, 0f)).transform,
        };
        unit.attackSound = unit.deathSound = unit.hitSound = clip;
        Animate(go, "Shoot", "Base Layer.Shoot");
        Colliders(go, 2f, 30f);
        go.AddComponent<CiccioHitColliderControl>();
        return go;
    }

    private static GameObject Gatling(GameScene scene, AudioClip clip)
    {
        var go = Prefab("GatlingTurret");
        var unit = go.AddComponent<GatlingTurret>();
        Stats(unit, 200, 200f, 30f, 0, 30f);
        unit.explosion = scene.explosion;
        unit.enemyHitEmitter = Prefab("HitEmitter", typeof(ParticleSystem));
        unit.turretSmokeEmitter = Prefab("Smoke", typeof(ParticleSystem));
        // BallY, BallX, BallZ and Muzzle each hang under the one before, so turning a ball turns
        // every part below it; the muzzle sits 2 ahead of BallZ.
        unit.turretBallY = Child(go, "BallY", new Vector3(0f, 3f, 0f)).transform;
        unit.turretBallX = Child(unit.turretBallY.gameObject, "BallX", Vector3.zero).transform;
        unit.turretBallZ = Child(unit.turretBallX.gameObject, "BallZ", Vector3.zero).transform;
        unit.turretMuzzle = Child(unit.turretBallZ.gameObject, "Muzzle", new Vector3(0f, 0f, 2f)).transform;
        unit.gatlingStart = unit.gatlingShoot = unit.gatlingStop = clip;
        Colliders(go, 3f, 30f);
        go.AddComponent<GatlingTurretColliderControl>();
        return go;
    }

    private static GameObject Spot()
    {
        // The spot is draggable, though Dragable moves it only while canDrag is set, and canDrag
        // starts false.
        var go = Prefab("PlacementSpot", typeof(Dragable));
        var spot = go.AddComponent<PlacementSpotLight>();
        spot.planePrefab = Child(go, "Plane", Vector3.zero, typeof(MeshRenderer));
        spot.placementArrow = Prefab("Arrow", typeof(ArrowLine), typeof(MeshRenderer));
        return go;
    }

    /// <summary>
    /// The panels, texts and buttons, each button wired to its GameUI action as in the inspector.
    /// </summary>
    private static void BuildScreen(GameScene scene)
    {
        var canvas = new GameObject("Canvas", typeof(RectTransform));
        // Only the main panel starts shown; the game and confirm panels stay hidden until GameUI
        // switches them on.
        var panels = new UIGamePanels
        {
            main = Panel(canvas, "MainPanel", true),
            game = Panel(canvas, "GamePanel", false),
            confirm = Panel(canvas, "ConfirmPanel", false),
        };
        scene.ui.gamePanels = panels;
        scene.ui.infos = new UIGameInfos
        {
            score = Label(panels.game, "Score"),
            hp = Label(panels.game, "Hp"),
            cash = Label(panels.game, "Cash"),
            wave = Label(panels.game, "Wave"),
        };
        // The four game-panel buttons go into UIGameButtons for GameUI's Update; start, confirm
        // and cancel are kept only as scene fields.
        var buttons = new UIGameButtons
        {
            smilzo = MakeButton(scene.ui, panels.game, GUIButtons.BuySmilzo),
            ciccio = MakeButton(scene.ui, panels.game, GUIButtons.BuyCiccio),
            tower = MakeButton(scene.ui, panels.game, GUIButtons.BuyTurret),
            nextWave = MakeButton(scene.ui, panels.game, GUIButtons.NextWave),
        };
        scene.ui.buttons = buttons;
        scene.smilzo = buttons.smilzo.button;
        scene.ciccio = buttons.ciccio.button;
        scene.turret = buttons.tower.button;
        scene.nextWave = buttons.nextWave.button;
        scene.start = MakeButton(scene.ui, panels.main, GUIButtons.ClickToStart).button;
        scene.confirm = MakeButton(scene.ui, panels.confirm, GUIButtons.Confirm).button;
        scene.cancel = MakeButton(scene.ui, panels.confirm, GUIButtons.Cancel).button;
    }

    private static RectTransform Panel(GameObject canvas, string name, bool shown)
    {
        var panel = new GameObject(name, typeof(RectTransform));
        panel.transform.parent = canvas.transform;
        panel.SetActive(shown);
        return (RectTransform)panel.transform;
    }

    private static Text Label(RectTransform panel, string name)
    {
        var label = new GameObject(name, typeof(RectTransform), typeof(Text));
        label.transform.parent = panel;
        return label.GetComponent<Text>();
    }

    private static UIGameButton MakeButton(GameUI ui, RectTransform panel, GUIButtons action)
    {
        // Named by the action, so Describe prints names like BuySmilzo; the Text on the same
        // object is the caption that GameUI fills with a price or a countdown.
        var go = new GameObject(action.ToString(), typeof(RectTransform), typeof(Button), typeof(Text));
        go.transform.parent = panel;
        var button = go.GetComponent<Button>();
        // The lambda captures this call's action, so each button sends its own GUIButtons value.
        button.onClick.AddListener(() => ui.Click(action));
        return new UIGameButton { button = button, text = go.GetComponent<Text>() };
    }

    /// <summary>
    /// The screen point over a ground point, for clicks and drags.
    /// </summary>
    public Vector3 ScreenPoint(float x, float z)
    {
        // A ground point at height 0. For (0, 0) the point lies straight ahead of the camera,
        // about 212 away, so it maps to the screen's centre with z about 212.
        return camera.WorldToScreenPoint(new Vector3(x, 0f, z));
    }

    /// <summary>
    /// Presses the mouse over the ground point for a frame and lets it go.
    /// </summary>
    public void Press(float x, float z)
    {
        // Held through one frame and released in the next, so code that reads the held button, as
        // Dragable does, sees it for exactly one frame.
        UnityHost.Mouse(ScreenPoint(x, z), true);
        UnityHost.Frame();
        UnityHost.Mouse(ScreenPoint(x, z), false);
        UnityHost.Frame();
    }

    /// <summary>
    /// What the screen shows: status, infos, buy and next-wave buttons (a * marks an interactable
    /// one) and the panels shown.
    /// </summary>
    public string Describe()
    {
        var parts = new List<string>();
        foreach (var b in new[] { smilzo, ciccio, turret, nextWave })
            parts.Add(b.gameObject.name + " " + b.GetComponent<Text>().text + (b.interactable ? "*" : ""));
        var panels = new List<string>();
        foreach (var p in new[] { ui.gamePanels.main, ui.gamePanels.game, ui.gamePanels.confirm })
            if (p.gameObject.activeSelf)
                panels.Add(p.name);
        return string.Format("{0} | score {1} cash {2} wave {3} hp {4} | {5} | panels: {6}",
            game.manager.Status, ui.infos.score.text, ui.infos.cash.text, ui.infos.wave.text, ui.infos.hp.text,
            string.Join(", ", parts), string.Join(", ", panels));
    }
}
