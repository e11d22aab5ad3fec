/*
 * Handles buying, placing and moving towers for the player. Buy only records the chosen type; the
 * next Update hands the prefab to a UnitPlacer and calls OnPlacement every frame until Confirm or
 * Cancel. Clicking an idle player unit outside the UI starts moving it instead. Each purchase of a
 * type raises its next price by half, and the counts are cleared at every game start.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using BELTALIX.TowerDefence;

[AddComponentMenu("Scripts/UI/UIControl")]
public class UIControl : SingletonBehaviour<UIControl>
{
    public GameObject placementSpotLight;
    public GameObject[] towers;

    private GameTowers gameTowers;
    private Game game;

    private bool buyMode;
    private bool placementMode;
    private bool replaceMode;
    internal UnitPlacer unitPlacer = new UnitPlacer();
    
    private TowerType selectedTowerType;

    private GUIContent nextWaveContent = new GUIContent();

    /// <summary>
    /// Indexed by the tower type's integer value, with room for three types.
    /// </summary>
    private bool[] activeTowers = new bool[3];
    private int[] bougthTowers = new int[3];
    float priceIncreaseFactor = 1.5f;
    


    //super debug ingame
    static readonly Rect debugRect = new Rect(100, 10, 300, 200);

    void OnGUI()
    {
    }

    void Update()
    {
        // if the player is in purchase mode, move the building with the screen cursor
        if (buyMode)
        {
            buyMode = false;
            placementMode = true;
            // The purchase starts on the frame after Buy was called.
            unitPlacer.Buy(gameTowers.Get(selectedTowerType).gameObject,game.PlayerBase.transform,
                placementSpotLight);
        }

        if (placementMode || replaceMode)
        {
            unitPlacer.OnPlacement();
        }

        //Delesect unit during normal playing
        if (!placementMode && !buyMode)
        {
            // left click: select / deselect
            if (Input.GetMouseButtonDown(0))
            {
                // Clicks over UI elements are ignored, so buttons do not also select units.
                if (!EventSystem.current.IsPointerOverGameObject())
                {
                    var camera = Camera.main.ScreenPointToRay(Input.mousePosition);
                    RaycastHit hit;
                    if (Physics.Raycast(camera, out hit, Mathf.Infinity))
                    {
                        var previousUnit = hit.collider.gameObject.GetComponent<PlayerUnit>();

                        // Only a unit that is not moving can be picked up; the confirm panel shows
                        // while it is being moved.
                        if (previousUnit && !previousUnit.IsMoving)
                        {
                            if (!replaceMode)
                            {
                                replaceMode = true;
                                GameUI.Instance.gamePanels.confirm.gameObject.SetActive(true);
                                unitPlacer.StartMoving(previousUnit, placementSpotLight);
                            }
                        }
                    }
                }
            }
        }
    }

    // Use this for initialization
    void Awake()
    {
        // Needs the Game component on the same object.
        game = GetComponent<Game>();

        // Only logs; with a null array or fewer than three prefabs, the indexing below still
        // throws.
        if (towers == null || towers.Length < 3)
            Debug.LogError("Please assign the towers prefabs!", this);

        gameTowers = new GameTowers();
        gameTowers.Add(TowerType.Smilzo, towers[0]);
        gameTowers.Add(TowerType.Ciccio, towers[1]);
        gameTowers.Add(TowerType.Turret, towers[2]);

        // Removing the handler before adding it keeps it from being subscribed twice if Awake runs
        // again.
        game.manager.GameStart -= GameStart;
        game.manager.GameStart += GameStart;
    }

    /// <summary>
    ///  Controlla che il prezzo della torre selezionata sia abbastanza basso per l'acquisto
    /// </summary>
    /// <param name="tower"></param>
    /// <returns></returns>
    public bool CanAfford(int tower,out int price)
    {
        // Throws KeyNotFoundException for a tower index not registered in Awake.
        price = GetPrice(gameTowers[tower].price, tower);
        return game.manager.Player.Cash >= price;
    }

    /// <summary>
    /// Calcola il prezzo della torre
    /// </summary>
    /// <param name="cost"></param>
    /// <param name="tower"></param>
    /// <returns></returns>
    private int GetPrice(int cost, int tower)
    {
        // Price = cost × 1.5^bought, truncated and rounded down to a multiple of 5: cost 100 after
        // three purchases gives 337.5 → 337 → 335.
        return ((int)(cost * Mathf.Pow(priceIncreaseFactor, bougthTowers[tower])) / 5) * 5;
    }

    /// <summary>
    /// Riconfigura il numero di torri comprate
    /// </summary>
    private void GameStart()
    {
        for (int i = 0; i < this.bougthTowers.Length; i++)
        {
            this.bougthTowers[i] = 0;
        }
    }

    /// <summary>
    /// Esegue il piazzamento e la selezione della torre acquistata
    /// </summary>
    public bool Confirm()
    {

        if (!unitPlacer.CanPlace)
            return false;
        if (!replaceMode)
        {
            // Only new purchases are charged, at the price for the current count, which then goes
            // up by one; moving an existing unit costs nothing.
            game.manager.Player.Cash -= GetPrice(unitPlacer.Cost, (int)selectedTowerType);
            bougthTowers[(int)selectedTowerType]++;
        }
        placementMode = false;
        unitPlacer.Confirm(!replaceMode);
        replaceMode = false;
        return true;
    }
        
    public bool Cancel()
    {
        unitPlacer.Cancel(!replaceMode);
        placementMode = false;
        replaceMode = false;
        return true;
    }

    public bool GetBuyButtonStatus(TowerType towerType,out int price)
    {
        // The button is disabled during placement or moving, when the player unit cap is reached,
        // or when the tower is unaffordable; price is always filled in.
        bool state = !(placementMode || replaceMode);
        price = 0;
        activeTowers[(int)towerType] = CanAfford((int)towerType, out price);
        if(WorldObjectManager.PlayerUnitsCount>=WorldObjectManager.MAX_PLAYERUNITS)
        {
            state = false;
            Debug.LogWarning("Max Player units limit reached!");
        }
        return state && activeTowers[(int)towerType];
    }

        
    public void Buy(TowerType tower)
    {
        selectedTowerType = tower;
        buyMode = true;
    }
}
