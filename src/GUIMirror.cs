/*
 * Keeps a right-handed and a mirrored left-handed copy of this panel's GUI, and shows the one
 * matching the leftHanded preference. Start records the children and clones each one flipped
 * horizontally. It then hides the set the preference rules out and registers PrefWatcher for the
 * key. PrefWatcher only marks a pending change, and OnEnable applies it by swapping the active
 * set.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(UIPanel))]
public class GUIMirror : MonoBehaviour {
	const string PREF_KEY = "leftHanded";
	bool flipped = false;
	bool needsFlip = false;
	Dictionary<UIAnchor.Side, UIAnchor.Side> mirroredAnchor;

	List<Transform> rightHandedGUI;
	List<Transform> leftHandedGUI;
	
	public GUIMirror() {
		mirroredAnchor = new Dictionary<UIAnchor.Side, UIAnchor.Side>{
			{UIAnchor.Side.BottomRight, UIAnchor.Side.BottomLeft},
			{UIAnchor.Side.BottomLeft, UIAnchor.Side.BottomRight},
			{UIAnchor.Side.TopRight, UIAnchor.Side.TopLeft},
			{UIAnchor.Side.TopLeft, UIAnchor.Side.TopRight},
			{UIAnchor.Side.Right, UIAnchor.Side.Left},
			{UIAnchor.Side.Left, UIAnchor.Side.Right},
		};
	}
	
	void Start () {
		rightHandedGUI = new List<Transform>();
		leftHandedGUI = new List<Transform>();
		
		foreach(Transform obj in transform) {
			rightHandedGUI.Add(obj);
		}
		// Iterates the saved list rather than transform, because each clone is parented here
		// during the loop.
		foreach (Transform obj in rightHandedGUI) {
			Transform newObj = Instantiate(obj, obj.position, obj.rotation) as Transform;
			newObj.name = obj.name + "_LeftHanded";
			newObj.parent = transform;
			newObj.localScale = Vector3.one;
			
			FlipHorizontal(newObj.gameObject);
			obj.name = obj.name + "_RightHanded";
			leftHandedGUI.Add(newObj);

			// A missing key reads as 0, which keeps the right-handed set.
			if (PlayerPrefs.GetInt(PREF_KEY) == 1) {
				obj.gameObject.SetActive(false);
				flipped = true;
			} else {
				newObj.gameObject.SetActive(false);
				flipped = false;
			}
		}
		SettingsPlayerPrefUpdate.AddPrefWatch(PREF_KEY, new SettingsPlayerPrefUpdate.OnPlayerPrefChange(PrefWatcher));
	}

	void OnEnable() {
		if (needsFlip) {
			foreach (Transform obj in rightHandedGUI) {
				obj.gameObject.SetActive(flipped);
			}
			foreach (Transform obj in leftHandedGUI) {
				obj.gameObject.SetActive(!flipped);
			}
			// For example, with flipped false the right-handed set is hidden, the left-handed set
			// is shown, and flipped becomes true.
			flipped = !flipped;
			needsFlip = false;
		}
	}

	void PrefWatcher() {
		if (PlayerPrefs.GetInt(PREF_KEY) == 0) {
			if (flipped) {
				needsFlip = true;
			}
		} else if (!flipped) {
			needsFlip = true;
		}
	}

	void FlipHorizontal(GameObject go) {
		// This includes the clone's root, so its own x is mirrored too: a child at x 120 moves to
		// -120. Anchor sides and button press offsets are then mirrored to match.
		Transform[] children = go.GetComponentsInChildren<Transform>();
		Vector3 pos;
		foreach (Transform child in children) {
			pos = child.localPosition;
			pos.x *= -1;
			child.localPosition = pos;
		}
		UIAnchor[] anchors = go.GetComponentsInChildren<UIAnchor>();
		foreach (UIAnchor anchor in anchors) {
			if (mirroredAnchor.ContainsKey(anchor.side)) {
				anchor.side = mirroredAnchor[anchor.side];
			}
		}
		UIButtonOffset[] offsets = go.GetComponentsInChildren<UIButtonOffset>();
		foreach (UIButtonOffset offset in offsets) {
			Vector3 posn = offset.pressed;
			posn.x *= -1;
			offset.pressed = posn;
		}
	}

	void Update () {

	}
}
