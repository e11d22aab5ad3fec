using System.Linq;
using BELTALIX.TowerDefence;
using UnityEngine;
using Xunit;

/// <summary>
/// Jobs 1-9: the tower-defence game, played through the example's scene and commands.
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
        UnityHost.Run(19f);
        Assert.Empty(WorldObjectManager.EnemyWavesContainer.Cast<Transform>());
        UnityHost.Run(1.1f);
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
        Assert.Equal("278", scene.ui.infos.cash.text);
        Assert.Equal("1", scene.ui.infos.wave.text);
        Assert.NotEmpty(Play.All<EnemyUnit>());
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
        Play.Do(scene, "buy smilzo");
        var spot = Play.All<PlacementSpotLight>().Single();
        Assert.Equal(Vector3.zero, spot.transform.position);
        Assert.False(scene.smilzo.interactable);
        Play.Do(scene, "drag 40 -30");
        UnityHost.Frame();
        Assert.True(Vector3.Distance(new Vector3(40f, 0f, -30f), spot.transform.position) < 0.01f);
        Assert.True(spot.canPlace);
        Play.Do(scene, "confirm");
        Assert.False(spot);
        Assert.Equal("150", scene.ui.infos.cash.text);
        Assert.Equal("150", scene.smilzo.GetComponent<UnityEngine.UI.Text>().text);
        var smilzo = Play.All<Smilzo>().Single();
        UnityHost.Run(6f);
        Assert.False(smilzo.IsMoving);
    }

    [Fact]
    public void PlacementInsideANoPlacementZoneIsRefusedAndCancelChargesNothing()
    {
        var scene = Play.Started();
        Play.Do(scene, "buy turret");
        Play.Do(scene, "drag 5 5");
        UnityHost.Frame();
        var spot = Play.All<PlacementSpotLight>().Single();
        Assert.False(spot.canPlace);
        Assert.Equal(WorldObjectManager.COLOR_ADDMULT_RED, spot.planePrefab.GetComponent<Renderer>().material.GetColor("_TintColor"));
        Play.Do(scene, "confirm");
        Assert.True(scene.ui.gamePanels.confirm.gameObject.activeSelf);
        Play.Do(scene, "cancel");
        Assert.Empty(Play.All<GatlingTurret>());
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
        Assert.Equal("50", scene.ui.infos.cash.text);
    }

    [Fact]
    public void PlacedUnitMovesForFree()
    {
        var scene = Play.Started();
        var smilzo = Play.Place<Smilzo>(scene, "smilzo", 40f, 40f);
        UnityHost.Run(6f);
        Play.Do(scene, "click 40 40");
        Assert.True(scene.ui.gamePanels.confirm.gameObject.activeSelf);
        Play.Do(scene, "cancel");
        Play.Do(scene, "click 40 40");
        Play.Do(scene, "drag -40 40");
        Play.Do(scene, "confirm");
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
        Play.Do(scene, "cheat");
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
        var go = UnityHost.Prefab("Cannon");
        var cannon = go.AddComponent<CannonballTurretControl>();
        cannon.turretBall = cannon.turretMuzzle = UnityHost.Prefab("Ball", go).transform;
        cannon.turretSmoke = scene.explosion;
        cannon.projectile = UnityHost.Prefab("CannonBall");
        var ball = cannon.projectile.AddComponent<CannonBall>();
        ball.damage = 10;
        ball.speed = 40f;
        ball.range = 100f;
        ball.explosion = scene.explosion;
        cannon.projectile.AddComponent<SphereCollider>().isTrigger = true;
        var range = go.AddComponent<SphereCollider>();
        range.isTrigger = true;
        range.radius = 40f;
        go.AddComponent<CannonballTowerHitColliderControl>();
        cannon.isPlaced = true;
        Object.Instantiate(go, new Vector3(-50f, 0f, 0f), Quaternion.identity);
        var alien = Play.Enemy<Alien>(scene, 0, -50f, 20f);
        UnityHost.Run(3f);
        Assert.InRange(alien.health, -100f, 20f);
        Assert.Empty(UnityHost.Errors);
    }
}
