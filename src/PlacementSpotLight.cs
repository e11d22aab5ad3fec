/*
 * Shows where a unit would be placed: it sizes a plane to the unit's attack radius, tints it by
 * whether any NoPlacementZone overlaps, and draws an arrow from the start point. UnitPlacer reads
 * canPlace and calls Enable(false) to tear the marker down.
 */
using UnityEngine;
using BELTALIX.TowerDefence;

public class PlacementSpotLight : MonoBehaviour {
    public GameObject planePrefab;
    Renderer planeRenderer;
    float radius;
    [HideInInspector] public bool canPlace;
    public GameObject placementArrow;
    public Vector3 from;
    [HideInInspector] public ArrowLine arrowLine;
    float scaleX =1f;

    void Awake() {
        if (placementArrow) {
            var r = Instantiate(placementArrow) as GameObject;
            arrowLine = r.GetComponent<ArrowLine>();
        }
    }

    void Start() {
        planeRenderer = planePrefab.GetComponentInChildren<Renderer>();
        planeRenderer.enabled = true;
    }

	void Update () {
        // Dividing by scaleX cancels the parent's scale. A radius of 20 under a unit scaled 2
        // gives a local scale of 1.
        planePrefab.transform.localScale = new Vector3(1,1,1) * (radius/10f) * (1/scaleX) ;
        var noPlacementZones = GameObject.FindGameObjectsWithTag("NoPlacementZone");
        Color tint = Color.red;
        // The first zone whose radius reaches this position makes the spot red and stops the scan.
        // With no zones at all, the tint stays Color.red and canPlace keeps its last value.
        foreach(var z in noPlacementZones) {
            var dist = Vector3.Distance(z.transform.position, transform.position) - z.GetComponent<NoPlacementZone>().radius;
            if ( dist < 0 ) {          
               tint = WorldObjectManager.COLOR_ADDMULT_RED;
               canPlace = false;
               break;
            } else {
                tint = WorldObjectManager.COLOR_ADDMULT_GREEN;
                canPlace = true;
            }
        }
        // The tint is set each frame through the material's _TintColor property.
        if (planeRenderer) planeRenderer.material.SetColor("_TintColor", tint);
        if (placementArrow) {
            arrowLine.Draw(from, transform.position, tint);
        }
	}

    public void SetRadius(float r) {
        radius = r;
    }

    public void SetScale(float x ) {
        scaleX = x;
    }

    internal void Enable(bool enable) {
        if (enable)
        {            
            
        }
        else
        {           
            // The arrow is a separate instance, so it must be destroyed along with the marker.
            if (arrowLine) Destroy(arrowLine.gameObject);
            Destroy(gameObject);
        }
    }
}
