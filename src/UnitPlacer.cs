/*
 * Handles one placement at a time, for a newly bought unit or for an existing one being moved. Buy
 * or StartMoving set the unit and its draggable spotlight. Confirm commits the position and tears
 * the spotlight down, and Cancel destroys both. The unit and spotlight fields are shared by these
 * calls, so Confirm or Cancel must follow Buy or StartMoving.
 */
using UnityEngine;
using BELTALIX.TowerDefence;

class UnitPlacer {
	WorldObject wo;
	PlacementSpotLight spotInstance;
	public UnitPlacer() {
	}

	public void Cancel(bool buy = true) {
		// With buy false, the unit is kept, as when an existing unit's move is cancelled.
		if (buy) Object.Destroy(wo.gameObject);
		if (spotInstance) spotInstance.Enable(false);
	}

	public bool CanPlace {
		get {
			// Without a spotlight, placement is never allowed.
			return spotInstance&& spotInstance.canPlace;
		}
	}

	public int Cost {
		get {
			return wo? wo.cost : 0;
		}
	}

	public void Confirm(bool buy) {
		// Needs a spotlight, since its position is the chosen spot.
		Confirm(spotInstance.gameObject.transform.position, buy);
	}

	public void Confirm(Vector3 position, bool buy) {
		var player = wo as PlayerUnit;
		if (player) {
			// A troop only gets a placementLocation to walk to; other player units are moved there
			// directly.
			if ( player.isTroop() ) {
				player.placementLocation = position;
				if ( buy ) {
					wo.gameObject.transform.position = Vector3.zero;
				}
			} else {
				wo.gameObject.transform.position = position;
			}
		}
		wo.isPlaced = true;
		// Clearing the unit makes Cost return 0 until the next Buy or StartMoving.
		wo = null;
		if (spotInstance) spotInstance.Enable(false);
	}

	public void Buy(GameObject tower, Transform baseTransform, GameObject spot) {
		var inst = Object.Instantiate(tower, baseTransform.position,baseTransform.rotation) as GameObject;
		inst.transform.parent = WorldObjectManager.playerUnitsContainer;
		wo = inst.GetComponent<WorldObject>();
		GameObject spotClone;
		// le is a copy, so the random yaw set on it is written back to the instance's rotation.
		var le = inst.transform.localEulerAngles;
		// Keeps pitch and roll and picks a random yaw between 0 and 360 degrees.
		le.Set(inst.transform.localEulerAngles.x, Random.Range(0f,360f), inst.transform.localEulerAngles.z);
		inst.transform.localEulerAngles = le;
		if (spot) {
			spotClone = Object.Instantiate(spot, baseTransform.position, baseTransform.rotation) as GameObject;
			spotClone.transform.parent = inst.transform;
			spotClone.transform.localScale = new Vector3(1f,1f,1f);
			spotClone.GetComponent<Dragable>().canDrag = true;
			spotInstance = spotClone.GetComponent<PlacementSpotLight>();
			spotInstance.SetRadius(wo.attackRadius);
			// The spotlight gets the unit's scale so it can cancel it in its own sizing.
			spotInstance.SetScale(wo.transform.localScale.x);
			// The arrow is drawn from the purchase point to wherever the spotlight is dragged.
			spotInstance.from = baseTransform.position;
		}
	}

	public void OnPlacement() {
		spotInstance.Enable(true);
	}

	internal void StartMoving(WorldObject unit, GameObject spot) {
		wo = unit.GetComponent<WorldObject>();
		if (spot) {
			var spotClone = Object.Instantiate(spot, unit.transform.position, unit.transform.rotation) as GameObject;
			spotClone.transform.parent = unit.transform;
			spotClone.transform.localScale = new Vector3(1f,1f,1f);
			spotClone.GetComponent<Dragable>().canDrag = true;
			spotInstance = spotClone.GetComponent<PlacementSpotLight>();
			// When moving, the arrow starts at the unit's current position.
			spotInstance.from = wo.transform.position;
			spotInstance.SetRadius(wo.attackRadius);
			spotInstance.SetScale(wo.transform.localScale.x);
			spotInstance.Enable(true);
		}
	}
}
