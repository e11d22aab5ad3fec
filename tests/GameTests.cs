/*
 * Plays the tower-defence game through the Play helper, which builds the started scene, sends
 * player commands such as "buy smilzo", "drag", "confirm" and "next", and places units or enemies,
 * while UnityHost.Run and UnityHost.Frame move time forward. Time advances only through those
 * calls, so each test reads its result after a known number of seconds. Results are checked on the
 * UI text fields, the button states, the components found in the scene and UnityHost.Errors, which
 * collects any exception a script threw during a frame.
 */
using System.Linq;
using BELTALIX.TowerDefence;
using UnityEngine;
using Xunit;

/// <summary>
/// The tower-defence game, played through the example's scene and commands.
/// </summary>
public class GameTests
{
    [Fact]
    public void StartShowsANewGame()
    {
        var scene = Play.Started();
        Assert.Equal(GameStatus.Playing, scene.game.manager.Status);
        Assert.Equal("Playing | score 0 cash 250 wave 0 hp 100 | BuySmilzo 100*, BuyCiccio 150*, BuyTurret 200*, NextWave 19* | panels: GamePanel",
            scene.Describe());
        Assert.Single(Play.All<PlayerBaseUnit>());
        Assert.Empty(UnityHost.Errors);
    }

    [Fact]
    public void WavesComeOnTheTimerInRowsTenSecondsApart()
    {
        var scene = Play.Started();
        // The first wave arrives between 19 and 20.1 seconds: nothing has spawned after 19
        // seconds, and 1.1 more seconds brings the first row.
        UnityHost.Run(19f);
        Assert.Empty(WorldObjectManager.EnemyWavesContainer.Cast<Transform>());
        UnityHost.Run(1.1f);
        // An ordinary wave lights exactly one projector, and it is green; the special waves in the
        // next test light red ones.
        var lit = Play.All<Projector>().Where(p => p.enabled).ToArray();
        Assert.Single(lit);
        Assert.Equal(Color.green, lit[0].material.GetColor("_Color"));
        int firstRow = WorldObjectManager.EnemyWavesContainer.Cast<Transform>().Count();
        Assert.InRange(firstRow, 2, 3);
        Assert.Equal("1", scene.ui.infos.wave.text);
        // Wave 1 has two rows, so the next countdown is 10 + 2 * 10 seconds.
        Assert.Equal("29", scene.game.manager.GetWaveTime());
        var alien = Play.All<Alien>()[0];
        float before = alien.transform.position.magnitude;
        UnityHost.Run(10f);
        // The alien gets more than 5 units closer to the origin in 10 seconds, and a further row
        // spawns in the same span.
        Assert.True(alien.transform.position.magnitude < before - 5f);
        Assert.True(WorldObjectManager.EnemyWavesContainer.Cast<Transform>().Count() > firstRow);
        Assert.Empty(UnityHost.Errors);
    }

    [Theory]
    [InlineData(5, typeof(Mamalien), 1)]
    [InlineData(10, typeof(FlyingAlien), 1)]
    [InlineData(15, typeof(Mamalien), 2)]
    public void SpecialWavesBringTheirFormation(int wave, System.Type special, int count)
    {
        var scene = Play.Started();
        // The counter is set before the first launch at 20.1 seconds, so that launch brings the
        // formation of the special wave.
        scene.game.waveCounter = wave;
        UnityHost.Run(20.1f);
        Assert.Equal(count, Object.FindObjectsOfType(special).Length);
        Assert.All(Play.All<Projector>().Where(p => p.enabled), p => Assert.Equal(Color.red, p.material.GetColor("_Color")));
    }

    [Fact]
    public void NextWaveEarlyPaysForTheSecondsLeft()
    {
        var scene = Play.Started();
        UnityHost.Run(5f);
        Play.Do(scene, "next");
        // 14 seconds were left: 140 score and 28 cash.
        Assert.Equal("140", scene.ui.infos.score.text);
        // Cash starts at 250, and the 28 paid for the seconds left makes 278.
        Assert.Equal("278", scene.ui.infos.cash.text);
        Assert.Equal("1", scene.ui.infos.wave.text);
        Assert.NotEmpty(Play.All<EnemyUnit>());
        // An early launch disables the button, so the second "next" leaves the wave at 1; the
        // button is enabled again within 10 seconds.
        Assert.False(scene.nextWave.interactable);
        Play.Do(scene, "next");
        Assert.Equal("1", scene.ui.infos.wave.text);
        UnityHost.Run(10f);
        Assert.True(scene.nextWave.interactable);
    }

    [Fact]
    public void BoughtUnitIsPlacedWhereTheSpotIsDraggedAndCharged()
    {
        var scene = Play.Started();
        // Buying puts one placement spot at the origin and disables that unit's button until the
        // purchase is confirmed or cancelled.
        Play.Do(scene, "buy smilzo");
        var spot = Play.All<PlacementSpotLight>().Single();
        Assert.Equal(Vector3.zero, spot.transform.position);
        Assert.False(scene.smilzo.interactable);
        Play.Do(scene, "drag 40 -30");
        // The spot follows the drag only after a frame has run.
        UnityHost.Frame();
        Assert.True(Vector3.Distance(new Vector3(40f, 0f, -30f), spot.transform.position) < 0.01f);
        Assert.True(spot.canPlace);
        Play.Do(scene, "confirm");
        Assert.False(spot);
        // Confirming charges the 100 shown at the start, 250 - 100 = 150, and the button's price
        // rises from 100 to 150 for the next Smilzo.
        Assert.Equal("150", scene.ui.infos.cash.text);
        Assert.Equal("150", scene.smilzo.GetComponent<UnityEngine.UI.Text>().text);
        var smilzo = Play.All<Smilzo>().Single();
        UnityHost.Run(6f);
        // A Smilzo walks to its spot and has stopped within 6 seconds, unlike the turret in the
        // next test, which stands there at once.
        Assert.False(smilzo.IsMoving);
    }

    [Fact]
    public void PlacementInsideANoPlacementZoneIsRefusedAndCancelChargesNothing()
    {
        var scene = Play.Started();
        Play.Do(scene, "buy turret");
        // The point (5, 5) lies in a no-placement zone, so the spot is tinted red and confirming
        // leaves the confirm panel open.
        Play.Do(scene, "drag 5 5");
        UnityHost.Frame();
        var spot = Play.All<PlacementSpotLight>().Single();
        Assert.False(spot.canPlace);
        Assert.Equal(WorldObjectManager.COLOR_ADDMULT_RED, spot.planePrefab.GetComponent<Renderer>().material.GetColor("_TintColor"));
        Play.Do(scene, "confirm");
        Assert.True(scene.ui.gamePanels.confirm.gameObject.activeSelf);
        Play.Do(scene, "cancel");
        Assert.Empty(Play.All<GatlingTurret>());
        // Cancelling charges nothing: cash stays at 250, and the turret button is enabled again.
        Assert.Equal("250", scene.ui.infos.cash.text);
        Assert.True(scene.turret.interactable);
    }

    [Fact]
    public void TurretStandsAtTheSpotAtOnce()
    {
        var scene = Play.Started();
        var turret = Play.Place<GatlingTurret>(scene, "turret", 40f, 40f);
        Assert.True(Vector3.Distance(new Vector3(40f, 0f, 40f), turret.transform.position) < 0.01f);
        Assert.True(turret.isPlaced);
        // The turret costs 200, so 250 - 200 = 50 is left.
        Assert.Equal("50", scene.ui.infos.cash.text);
    }

    [Fact]
    public void PlacedUnitMovesForFree()
    {
        var scene = Play.Started();
        // Placing a Smilzo costs 100, leaving 150; clicking it afterwards opens the confirm panel
        // again.
        var smilzo = Play.Place<Smilzo>(scene, "smilzo", 40f, 40f);
        UnityHost.Run(6f);
        Play.Do(scene, "click 40 40");
        Assert.True(scene.ui.gamePanels.confirm.gameObject.activeSelf);
        Play.Do(scene, "cancel");
        Play.Do(scene, "click 40 40");
        Play.Do(scene, "drag -40 40");
        Play.Do(scene, "confirm");
        // Moving an already placed unit leaves cash at 150.
        Assert.Equal("150", scene.ui.infos.cash.text);
        UnityHost.Run(10f);
        Assert.True(Vector3.Distance(new Vector3(-40f, 0f, 40f), smilzo.transform.position) < 3f);
    }

    [Theory]
    [InlineData("smilzo")]
    [InlineData("ciccio")]
    [InlineData("turret")]
    public void PlayerUnitsKillEnemiesInRange(string unit)
    {
        var scene = Play.Started();
        // The cheat adds 12000 cash and 10000 hp, as the last test checks, so every kind of unit
        // is affordable.
        Play.Do(scene, "cheat");
        // Each kind is placed at (-50, 0, 0), with the alien 20 units away at (-50, 0, 20).
        Play.Place<PlayerUnit>(scene, unit, -50f, 0f);
        var alien = Play.Enemy<Alien>(scene, 0, -50f, 20f);
        UnityHost.Run(10f);
        Assert.False(alien);
        // Alien score 8 pays 10 score and 2 cash.
        Assert.Equal("10", scene.ui.infos.score.text);
        Assert.Empty(UnityHost.Errors);
    }

    [Fact]
    public void CannonballTurretFiresBallsThatHitTheFirstEnemy()
    {
        var scene = Play.Started();
        // The cannon is built by hand from prefabs: a trigger sphere of radius 40 marks its range,
        // and its balls carry trigger colliders so they can touch the enemy.
        var go = UnityHost.Prefab("Cannon");
        var cannon = go.AddComponent<CannonballTurretControl>();
        cannon.turretBall = cannon.turretMuzzle = UnityHost.Prefab("Ball", go).transform;
        cannon.turretSmoke = scene.explosion;
        cannon.projectile = UnityHost.Prefab("CannonBall");
        var ball = cannon.projectile.AddComponent<CannonBall>();
        ball.damage = 10;
        ball.speed = 40f;
        ball.range = 100f;
        ball.explosion = UnityHost.Prefab("Bang");
        cannon.projectile.AddComponent<SphereCollider>().isTrigger = true;
        var range = go.AddComponent<SphereCollider>();
        range.isTrigger = true;
        range.radius = 40f;
        go.AddComponent<CannonballTowerHitColliderControl>();
        cannon.isPlaced = true;
        Object.Instantiate(go, new Vector3(-50f, 0f, 0f), Quaternion.identity);
        // The alien is 20 units from the cannon at (-50, 0, 0), well inside the range of 40.
        var alien = Play.Enemy<Alien>(scene, 0, -50f, 20f);
        UnityHost.Run(3f);
        // An alien has 30 health, as the last test shows, so a ball that deals 10 leaves 20 or
        // less; the range lets the check pass if the alien was hit more than once.
        Assert.InRange(alien.health, -100f, 20f);
        // The ball's explosion outlives the ball.
        Assert.True(GameObject.Find("Bang(Clone)"));
        Assert.Empty(UnityHost.Errors);
    }

    [Fact]
    public void AlienWalksToTheBaseStrikesOnceAndExplodes()
    {
        var scene = Play.Started();
        // The alien starts at (40, 0, 0) and walks to the base; one strike takes the base from 100
        // to 90 hp, and the alien then leaves one Detonator as it explodes.
        var alien = Play.Enemy<Alien>(scene, 0, 40f, 0f);
        alien.SendMessage("SetDestination", scene.game.PlayerBase.transform);
        UnityHost.Run(30f);
        Assert.False(alien);
        Assert.Equal("90", scene.ui.infos.hp.text);
        Assert.Single(Play.All<Detonator>());
        // At full prefab scale the larger aliens walk too, only slower.
        scene.game.monsters[0].transform.localScale = Vector3.one;
        // Six aliens start at x = 60, 10 units apart along z; at least one grows beyond scale 1,
        // and all must pass below x = 59 within 2 seconds.
        var aliens = Enumerable.Range(0, 6).Select(i => Play.Enemy<Alien>(scene, 0, 60f, 10f * i)).ToArray();
        foreach (var a in aliens)
            a.SendMessage("SetDestination", scene.game.PlayerBase.transform);
        UnityHost.Run(2f);
        Assert.Contains(aliens, a => a.transform.localScale.x > 1f);
        Assert.All(aliens, a => Assert.True(a.transform.position.x < 59f));
    }

    [Fact]
    public void EnemyWithoutTargetsVanishesOnArrival()
    {
        var scene = Play.Started();
        var go = UnityHost.Prefab("Dummy");
        go.AddComponent<DummyEnemy>().hitPoints = 10f;
        // The dummy starts 30 units out along z; it is below z = 20 after 5 seconds and gone after
        // 10, while the base keeps its 100 hp.
        var dummy = ((GameObject)Object.Instantiate(go, new Vector3(0f, 0f, 30f), Quaternion.identity)).GetComponent<DummyEnemy>();
        dummy.SetDestination(scene.game.PlayerBase.transform);
        UnityHost.Run(5f);
        Assert.True(dummy.transform.position.z < 20f);
        UnityHost.Run(5f);
        Assert.False(dummy);
        Assert.Equal("100", scene.ui.infos.hp.text);
    }

    [Fact]
    public void MamalienPukesAtUnitsAndReleasesFiveAliensWhenKilled()
    {
        var scene = Play.Started();
        var smilzo = Play.Place<Smilzo>(scene, "smilzo", -50f, 0f);
        UnityHost.Run(6f);
        // The Mamalien stands 12 units from the Smilzo, which has had 6 seconds to reach its spot.
        var mamalien = Play.Enemy<Mamalien>(scene, 1, -50f, 12f);
        UnityHost.Run(2f);
        Assert.NotNull(mamalien.transform.FindChild("Puke(Clone)"));
        Assert.True(smilzo.health < smilzo.hitPoints);
        mamalien.KillUnit();
        UnityHost.Run(4f);
        Assert.False(mamalien);
        // Killing it leaves it gone within 4 seconds and releases five aliens in its place.
        Assert.Equal(5, Play.All<Alien>().Length);
        Assert.Empty(UnityHost.Errors);
    }

    [Fact]
    public void FlyingAlienBeamsToTheGroundAtItsTarget()
    {
        var scene = Play.Started();
        var turret = Play.Place<GatlingTurret>(scene, "turret", -50f, 0f);
        var flyer = Play.Enemy<FlyingAlien>(scene, 2, -50f, 15f);
        UnityHost.Run(1f);
        // The rail's position is its midpoint and its z-scale is its length: from 8 up at z = 15
        // to the ground at z = 0, the length is √(8² + 15²) = 17.
        var rail = Play.All<ArrowLine>().First().transform;
        // From the joint, 8 up, to the ground at the turret: 17 long, its middle at (-50, 4, 7.5).
        Assert.True(Vector3.Distance(new Vector3(-50f, 4f, 7.5f), rail.position) < 0.01f);
        Assert.Equal(17f, rail.localScale.z, 2);
        Assert.True(turret.health < turret.hitPoints);
    }

    [Fact]
    public void PlayerUnitsDieWhenTheirHealthRunsOutAndTheBaseSoundsTheAlarm()
    {
        var scene = Play.Started();
        Play.Do(scene, "cheat");
        var smilzo = Play.Place<Smilzo>(scene, "smilzo", -50f, 0f);
        var turret = Play.Place<GatlingTurret>(scene, "turret", 50f, 0f);
        smilzo.Hit(100f);
        turret.Hit(200f);
        // The turret's 200 damage destroys it by the next frame with one Detonator.
        UnityHost.Frame();
        Assert.False(turret);
        Assert.Single(Play.All<Detonator>());
        UnityHost.Run(2f);
        Assert.True(smilzo);
        UnityHost.Run(1f);
        // The Smilzo's death is delayed: it is still there after 2 seconds and gone after 3.
        Assert.False(smilzo);

        var playerBase = scene.game.PlayerBase;
        // After the cheat the base has 10100 hp, and 10080 damage leaves 20, at which point the
        // alarm is still off; 1 more damage, leaving 19, turns on the light and the sound.
        playerBase.Hit(10080f);
        UnityHost.Frame();
        Assert.False(playerBase.alarmSpotLight.enabled);
        playerBase.Hit(1f);
        UnityHost.Frame();
        Assert.True(playerBase.alarmSpotLight.enabled);
        Assert.True(playerBase.GetComponent<AudioSource>().isPlaying);
    }

    [Fact]
    public void LosingHitsEveryObjectAndANewGameStartsAfresh()
    {
        var scene = Play.Started();
        Play.Place<Smilzo>(scene, "smilzo", -50f, 0f);
        var mamalien = Play.Enemy<Mamalien>(scene, 1, 50f, 50f);
        UnityHost.Frame();
        // 100 damage, the base's full hp without the cheat, ends the game as a loss within 5
        // seconds and clears every WorldObject.
        scene.game.PlayerBase.Hit(100f);
        UnityHost.Run(5f);
        Assert.Equal(GameStatus.GameOver, scene.game.manager.Status);
        Assert.Equal(GameOverStatus.Lose, scene.game.manager.GameOverOutcome);
        Assert.False(mamalien);
        Assert.Empty(Play.All<WorldObject>());
        Assert.True(scene.ui.gamePanels.main.gameObject.activeSelf);
        Play.Do(scene, "start");
        Assert.Equal(GameStatus.Playing, scene.game.manager.Status);
        // A new game resets the Smilzo price to 100 and creates a single base again.
        Assert.Equal("100", scene.smilzo.GetComponent<UnityEngine.UI.Text>().text);
        Assert.Single(Play.All<PlayerBaseUnit>());
    }

    [Fact]
    public void LaunchingPastWaveTwentyWins()
    {
        var scene = Play.Started();
        Play.Place<Smilzo>(scene, "smilzo", -50f, 0f);
        scene.game.waveCounter = 20;
        // Launching past wave 20 ends the game as a win within one frame, clears the world and
        // shows the main panel.
        Play.Do(scene, "next");
        UnityHost.Frame();
        Assert.Equal(GameStatus.GameOver, scene.game.manager.Status);
        Assert.Equal(GameOverStatus.Win, scene.game.manager.GameOverOutcome);
        Assert.Empty(Play.All<WorldObject>());
        Assert.True(scene.ui.gamePanels.main.gameObject.activeSelf);
    }

    [Fact]
    public void EditorMenuItemsCheatKillHitAndExplode()
    {
        var scene = Play.Started();
        Play.Do(scene, "cheat");
        // The cheat takes 250 cash to 12250 and 100 hp to 10100.
        Assert.Equal("12250", scene.ui.infos.cash.text);
        Assert.Equal("10100", scene.ui.infos.hp.text);
        var alien = Play.Enemy<Alien>(scene, 0, 50f, 50f);
        var mamalien = Play.Enemy<Mamalien>(scene, 1, -50f, 50f);
        UnityHost.Frame();
        alien.HitUnit();
        alien.HitUnit();
        // Two hits take the alien from 30 to 18 health, 6 each; 18 of 30 is the 60% read from the
        // gauge below.
        Assert.Equal(18f, alien.health, 3);
        UnityHost.Run(0.2f);
        // 60% health shows gauge frame 1 of 5.
        Assert.Equal(0.2f, alien.GetComponentInChildren<GaugeTiledTexture>().GetComponent<Renderer>().material.mainTextureOffset.x, 3);
        mamalien.Explode();
        // Exploding the Mamalien makes one Detonator, and the "kill" command removes both enemies
        // within 4 seconds.
        Assert.Single(Play.All<Detonator>());
        Play.Do(scene, "kill");
        UnityHost.Run(4f);
        Assert.False(alien);
        Assert.False(mamalien);
    }
}
