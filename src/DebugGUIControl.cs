/*
 * A click flips the shared hideAll flag and shows or hides the renderer of each active object
 * tagged Hide.
 */
using UnityEngine;

public class DebugGUIControl : MonoBehaviour {

	void OnClick() {
		SettingsUpdater.Instance.hideAll = !SettingsUpdater.Instance.hideAll;
		GameObject[] hideThese = GameObject.FindGameObjectsWithTag("Hide");
		foreach (GameObject ht in hideThese) {
			ht.renderer.enabled = !SettingsUpdater.Instance.hideAll;
		}
	}
}
