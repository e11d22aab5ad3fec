using UnityEngine;
using System.Collections;

public class RotateForOrientation : MonoBehaviour {

    // how long the rotation will take
    float timer;
    /// <summary>
    /// The turn lasts 0.4 s.
    /// </summary>
    float time = 0.4f;

    // keep track of last, and the current device orientation
    DeviceOrientation previousGoodOrientation;

    // class variables for easy redirection
    Quaternion target;
    Quaternion start;

	// Use this for initialization
	void Start () {
	}

    // Update is called once per frame
    void Update()
    {
        DeviceOrientation currentOrientation = GUIHandler.instance.guiOrientation;

        // The field starts as Unknown, so the first Update always starts a rotation.
        if (currentOrientation != previousGoodOrientation)
        {
            // guiOrientation is only ever set to a key of rotations, so this lookup finds an
            // entry.
            target =  GUIHandler.rotations[currentOrientation];
            // A turn still running is stopped; the new one starts from where it stands.
            StopAllCoroutines();
            StartCoroutine(RotateToTarget());
            previousGoodOrientation = currentOrientation;
        }
    }

    IEnumerator RotateToTarget()
    {
        timer = time;
        // Starting from the current rotation lets a turn begin from wherever the GUI stands.
        start = transform.localRotation;
        yield return null;
        while (timer > 0f)
        { 
            timer -= Time.deltaTime;
            // The fraction rises from 0 to 1; after 0.2 s it is 0.5. Slerp clamps any overshoot on
            // the last step.
            transform.localRotation = Quaternion.Slerp(start, target, (time-timer) / time);
            yield return null;
        }
    }

}
