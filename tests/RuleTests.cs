/*
 * Checks game rules in full scenes set up through Play. Each test starts a game and places units
 * with the same commands a player types. It spawns enemies from the scene's prefabs and advances
 * time with UnityHost before asserting on targets, health, prices, button states and unit counts.
 * Effects show only after the Frame or Run calls made before an assertion.
 */
using System.Linq;
using BELTALIX.TowerDefence;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules that targeting, attacks, the wave cap, buying and pricing rest on.
/// </summary>
public class RuleTests
{
    [Fact]
    public void UnitsTargetOpposingUnitsInRangeInTurn()
    {
        var scene = Play.Started();
        var turret = Play.Place<GatlingTurret>(scene, "turret", -50f, 0f);
        // Both aliens stand 20 units from the turret, at (-50, 20) and (-30, 0). The frame run
        // between them lets the first join the queue first, which the order checked in targetQueue
        // relies on.
        var first = Play.Enemy<Alien>(scene, 0, -50f, 20f);
        UnityHost.Frame();
        var second = Play.Enemy<Alien>(scene, 0, -30f, 0f);
        UnityHost.Run(0.1f);
        Assert.Equal(first.transform, turret.target);
        Assert.Equal(new[] { first.transform, second.transform }, turret.targetQueue);
        first.KillUnit();
        UnityHost.Run(0.1f);
        Assert.Equal(second.transform, turret.target);
        second.transform.position = new Vector3(50f, 0f, 50f);
        UnityHost.Run(0.1f);
        Assert.False(turret.target);
        Assert.Empty(turret.targetQueue);
    }

    [Fact]
    public void AlienStrikesOnlyOncePerTargetGiven()
    {
        var scene = Play.Started();
        var go = UnityHost.Prefab("Dummy");
        var dummy = go.AddComponent<DummyUnit>();
        dummy.hitPoints = 100f;
        dummy.isPlaced = true;
        go.AddComponent<SphereCollider>().radius = 2f;
        // Both dummies are 1.5 units from the alien at z = 51.5, inside their 2-unit collider
        // radius, so both can be queued as targets.
        var near = ((GameObject)Object.Instantiate(go, new Vector3(0f, 0f, 50f), Quaternion.identity)).GetComponent<DummyUnit>();
        var far = ((GameObject)Object.Instantiate(go, new Vector3(0f, 0f, 53f), Quaternion.identity)).GetComponent<DummyUnit>();
        var alien = Play.Enemy<Alien>(scene, 0, 0f, 51.5f);
        UnityHost.Run(0.5f);
        Assert.Null(alien.target);
        Assert.Equal(2, alien.targetQueue.Count);
        UnityHost.Run(2f);
        // Assert.False on a Unity object also passes once the object has been destroyed, through
        // UnityEngine.Object's bool conversion.
        Assert.False(alien);
        // Each dummy starts at 100, so a sum of 190 means 10 damage landed across the two before
        // the alien was gone.
        Assert.Equal(190f, near.health + far.health);
    }

    [Fact]
    public void PricesRiseByHalfPerPurchaseOfThatTypeDownToAMultipleOfFive()
    {
        var scene = Play.Started();
        Play.Do(scene, "cheat");
        for (int i = 0; i < 3; i++)
            Play.Place<Smilzo>(scene, "smilzo", -60f + 20f * i, 40f);
        // 100, 150, 225, then 337.5 shown as 335.
        Assert.Equal("11775", scene.ui.infos.cash.text);
        // Only smilzo purchases moved a price. Paying 100 + 150 + 225 = 475 and keeping 11775
        // means 12250 was held before buying.
        Assert.Equal("335", scene.smilzo.GetComponent<UnityEngine.UI.Text>().text);
        Assert.Equal("150", scene.ciccio.GetComponent<UnityEngine.UI.Text>().text);
    }

    [Fact]
    public void BuyingNeedsCashNoPlacementUnderwayAndFewerThanFifteenUnits()
    {
        var scene = Play.Started();
        Play.Place<GatlingTurret>(scene, "turret", 40f, 40f);
        Assert.False(scene.smilzo.interactable);
        Play.Do(scene, "cheat");
        Assert.True(scene.smilzo.interactable);
        Play.Do(scene, "buy ciccio");
        Assert.False(scene.smilzo.interactable);
        Play.Do(scene, "cancel");
        // The base and the turret count, not the cancelled unit; fourteen units still allow a purchase.
        Assert.Equal(2, WorldObjectManager.PlayerUnitsCount);
        // Tower prefabs are instantiated directly, one per frame, so they raise the unit count
        // without being paid for.
        while (WorldObjectManager.PlayerUnitsCount < 14)
        {
            Object.Instantiate(scene.control.towers[0]);
            UnityHost.Frame();
        }
        UnityHost.Frame();
        Assert.True(scene.smilzo.interactable);
        Object.Instantiate(scene.control.towers[0]);
        UnityHost.Frame();
        UnityHost.Frame();
        Assert.False(scene.smilzo.interactable);
    }

    [Fact]
    public void AWaveWaitsWhileThirtyEnemiesAreAlive()
    {
        var scene = Play.Started();
        var enemies = Enumerable.Range(0, 30).Select(i => Play.Enemy<Alien>(scene, 0, 3f * i, 60f)).ToArray();
        UnityHost.Frame();
        Play.Do(scene, "next");
        UnityHost.Run(1f);
        Assert.Equal(30, WorldObjectManager.EnemiesCount);
        // Killing one alien drops the count to 29, below the cap, so the waiting wave can spawn
        // and push the count past 30.
        enemies[0].KillUnit();
        UnityHost.Run(1f);
        Assert.True(WorldObjectManager.EnemiesCount > 30);
    }

    [Theory]
    [InlineData(1)]
    [InlineData(2)]
    public void EnemiesAttackAgainAfterLosingATargetBeforeTheirAttackAnimation(int monster)
    {
        var scene = Play.Started();
        var first = Play.Place<GatlingTurret>(scene, "turret", -50f, 0f);
        var enemy = Play.Enemy<EnemyUnit>(scene, monster, -50f, 12f);
        // The animator is still on its way to the attack state when the target goes.
        var animator = enemy.GetComponent<Animator>();
        animator.enabled = false;
        UnityHost.Frame();
        Object.Destroy(first.gameObject);
        UnityHost.Run(0.5f);
        animator.enabled = true;
        // The cheat pays for a second turret, placed on the spot where the first stood.
        Play.Do(scene, "cheat");
        var second = Play.Place<GatlingTurret>(scene, "turret", -50f, 0f);
        UnityHost.Run(2f);
        // Damage to the second turret shows the enemy took a new target and attacked again.
        // InlineData runs this for monster prefabs 1 and 2.
        Assert.True(second.health < second.hitPoints);
    }
}
