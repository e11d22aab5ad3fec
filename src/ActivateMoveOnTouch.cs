using UnityEngine;

public class ActivateMoveOnTouch : MonoBehaviour {

	MoveLightProbe mlp;
	float timeActivatedLast;
	bool neverActivated;

	// Use this for initialization
	void Start () {
		mlp = GetComponent<MoveLightProbe>();
		timeActivatedLast = 0.0f;
		neverActivated = true;
	}
	
	// Update is called once per frame
	void Update () {
//		TESTING FOR 3 TAPS
		if (Input.touchCount == 3) {
			// RTS style double tap toggle
			if (Input.GetTouch(0).phase == TouchPhase.Began){
				Vector2 myScreenPos = Camera.main.WorldToScreenPoint(gameObject.transform.position);
				// Only a touch within 200 pixels of the object's screen position counts.
				if (Vector2.Distance(Input.GetTouch(0).position, myScreenPos) < 200) {
					// The first tap always toggles; after that, a toggle needs a tap within 0.25 s
					// of the last tap.
					if (Time.timeSinceLevelLoad - timeActivatedLast < 0.25f || neverActivated) {
						mlp.enabled = !mlp.enabled;
						neverActivated = false;
					}
					timeActivatedLast = Time.timeSinceLevelLoad;
				}
			}
		}
	}
}
