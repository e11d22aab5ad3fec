/*
 * Fades this panel in after tracking has been absent for displayDelay seconds, and fades it out as
 * soon as GUIHandler.instance.isTracking turns true.
 */
using UnityEngine;

public class HideWhenTracking : MonoBehaviour {
    public float displayDelay = 10.0f;
    float displayTimer;
    UIPanelAlpha panelAlpha;
    bool shown;

	// Use this for initialization
	void Start () {
	
	}

    void OnEnable() {
        displayTimer = 0.0f;
        panelAlpha = GetComponent<UIPanelAlpha>();
        // Each enable starts the panel hidden with the timer reset.
        panelAlpha.alpha = 0.0f;
        shown = false;
    }
	
	// Update is called once per frame
	void Update () {
        if (!GUIHandler.instance.isTracking) {
            if (!shown) {
                // With the default 10 s, the fade-in plays on the first frame after more than 10 s
                // of accumulated untracked time.
                if (displayTimer > displayDelay) {
                    animation.Play("FadePanelIn");
                    shown = true;
                    displayTimer = 0f;
                } else {
                    displayTimer += Time.deltaTime;
                }
            }
        } else {
            displayTimer = 0f;
            if (shown) {
                animation.Play("FadePanelOut");
                shown = false;
            }
        }
	}
}
