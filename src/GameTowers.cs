/*
 * Maps tower types, stored as their integer values, to entries that hold the prefab, its
 * WorldObject and that component's cost read at construction; Get throws if the type was never
 * added.
 */
using System.Collections.Generic;
using BELTALIX.TowerDefence;
using UnityEngine;

public class GameTowers : Dictionary<int, GameTower>
{
    public GameTower Get(TowerType t)
    {
        return this[(int)t];
    }

    public void Add(TowerType t, GameObject g)
    {
        GameTower gt = new GameTower(g);
        Add((int)t, gt);
    }

}

public class GameTower
{

    private GameObject g;

    public GameObject gameObject;
    public WorldObject worldObject;

    public int price; 

    public GameTower(GameObject g)
    {
        this.gameObject = g;
        this.worldObject = g.GetComponent<WorldObject>();
        GetPrice();
    }

    public void GetPrice()
    {
        price = worldObject.cost;
    }
}
