using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Drives the example's scene with the example's own commands.
/// </summary>
static class Play
{
    public static GameScene Started()
    {
        var scene = GameScene.Build();
        UnityHost.Frame();
        Do(scene, "start");
        return scene;
    }

    public static void Do(GameScene scene, string command)
    {
        Assert.True(Program.Play(scene, command.Split(' ')));
        UnityHost.Frame();
    }

    /// <summary>
    /// Buys a unit, drags its spot to the ground point and confirms.
    /// </summary>
    public static T Place<T>(GameScene scene, string unit, float x, float z) where T : PlayerUnit
    {
        Do(scene, "buy " + unit);
        Do(scene, "drag " + x + " " + z);
        Do(scene, "confirm");
        return All<T>().Last();
    }

    public static T[] All<T>()
    {
        return Object.FindObjectsOfType(typeof(T)).Cast<T>().ToArray();
    }

    /// <summary>
    /// An enemy from the scene's prefab standing at the ground point, with no destination.
    /// </summary>
    public static T Enemy<T>(GameScene scene, int monster, float x, float z) where T : EnemyUnit
    {
        var go = (GameObject)Object.Instantiate(scene.game.monsters[monster], new Vector3(x, 0f, z), Quaternion.identity);
        return go.GetComponent<T>();
    }
}
