/*
 * Each enable turns the target component off for time seconds and then back on. It then disables
 * itself, so re-enabling repeats the cycle.
 */
using UnityEngine;
using System.Collections;

public class DisableComponentForSeconds : MonoBehaviour {
	public MonoBehaviour componentToDisable;

	void OnEnable() {
		StartCoroutine(DisableComponent());
	}
	IEnumerator DisableComponent() {
		componentToDisable.enabled = false;
		yield return new WaitForSeconds(time);
		componentToDisable.enabled = true;
		this.enabled = false;
		yield break;
	}

	public float time;
}
