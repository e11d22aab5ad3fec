/*
 * Runs the app's screen state machine and tracks a usable GUI orientation. Setting State only
 * queues nextState. On the first Update, Running moves to Exit. On the second, currentState is
 * swapped (pushing the old state, or popping for Back), subState becomes Enter and that state's
 * anchor is shown. On the third, subState returns to Running. Other components read the static
 * instance and the rotations table.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GUIHandler : MonoBehaviour {

	public enum States {
		INVALID,
		Tracking,
		Tutorial,
		Settings,
		Credits,
		Processing,
		Verification,
		Posting,
		Preview,
		Back
	}
	public enum SubState {
		Enter,
		Running,
		Exit
	}

	/// <summary>
	/// Screen rotation about Z for each of the four orientations the GUI accepts. Face-up,
	/// face-down and unknown are absent, so they never become the GUI orientation.
	/// </summary>
	public static Dictionary <DeviceOrientation, Quaternion> rotations = new Dictionary<DeviceOrientation, Quaternion>(){
		{DeviceOrientation.Portrait, Quaternion.identity}, 
		{DeviceOrientation.LandscapeLeft, Quaternion.AngleAxis(  90f, Vector3.forward)}, 
		{DeviceOrientation.LandscapeRight, Quaternion.AngleAxis( -90f, Vector3.forward)},	
		{DeviceOrientation.PortraitUpsideDown, Quaternion.AngleAxis(180f, Vector3.forward)}
	};
	public static GUIHandler instance;

	/// <summary>
	/// The last orientation found in rotations. It stays put when the device reports any other
	/// value, such as lying flat.
	/// </summary>
	DeviceOrientation previousGoodOrientation;
	public DeviceOrientation guiOrientation { get { return previousGoodOrientation; } }

	// Main finite state machine for the program
	States currentState;
	/// <summary>
	/// Previous states, pushed on each forward switch and popped for Back.
	/// </summary>
	Stack<States> stateStack = new Stack<States>();

	/// <summary>
	/// INVALID means no switch is pending.
	/// </summary>
	States nextState = States.INVALID;
	/// <summary>
	/// Starts at Running, so the Tracking screen set up in Start is not entered a second time.
	/// </summary>
	SubState subState = SubState.Running;
	/// <summary>
	/// Setting only queues the request; Update performs the switch.
	/// </summary>
	public States State {
		get {
			return currentState;
		} set {
			nextState = value;
		}
	}

	public bool isTracking = false;
	DefaultTrackableEventHandler target;

	GameObject trackingAnchor;
	GameObject processingAnchor;
	GameObject creditsAnchor;
	GameObject backAnchor;
	GameObject tutorialAnchor;
	GameObject settingsAnchor;
	GameObject previewAnchor;

	// Use this for initialization
	void Start () {

		instance = this;
		if (rotations.ContainsKey(Input.deviceOrientation)) {
			previousGoodOrientation = Input.deviceOrientation;
		} else {
			// Start orientations that are not in the table fall back to Portrait.
			previousGoodOrientation = DeviceOrientation.Portrait;
		}
		currentState = States.Tracking;
		
		trackingAnchor = GameObject.Find("TrackingAnchor");
		processingAnchor = GameObject.Find("ProcessingAnchor");
		creditsAnchor = GameObject.Find("CreditsAnchor");
		backAnchor = GameObject.Find("BackAnchor");
		tutorialAnchor = GameObject.Find("TutorialAnchor");
		settingsAnchor = GameObject.Find("SettingsAnchor");
		previewAnchor = GameObject.Find("LatestPictureAnchor");

		NGUITools.SetActive(trackingAnchor, true);
		NGUITools.SetActive(processingAnchor, false);
		NGUITools.SetActive(creditsAnchor, false);
		NGUITools.SetActive(backAnchor, false);
		NGUITools.SetActive(tutorialAnchor, false);
		NGUITools.SetActive(settingsAnchor, false);
		NGUITools.SetActive(previewAnchor, false);
	}

	/// <summary>
	/// Hides every anchor so that each on-enter step can then show exactly one.
	/// </summary>
	void DisableAllAnchors() {
		NGUITools.SetActive(trackingAnchor, false);
		NGUITools.SetActive(processingAnchor, false);
		NGUITools.SetActive(creditsAnchor, false);
		NGUITools.SetActive(backAnchor, false);
		NGUITools.SetActive(tutorialAnchor, false);
		NGUITools.SetActive(settingsAnchor, false);
		NGUITools.SetActive(previewAnchor, false);
	}
	
	// Update is called once per frame
	void Update () {
		// update our rotations here 
		DeviceOrientation currentDeviceOrientation = Input.deviceOrientation;
		if (currentDeviceOrientation != previousGoodOrientation && rotations.ContainsKey(currentDeviceOrientation)) {
			previousGoodOrientation = Input.deviceOrientation;
		}

		// state machine update
		switch (subState) {
			case SubState.Enter:
				subState = SubState.Running;
				break;
			case SubState.Running:
				// A request equal to the current state does not start a switch.
				if (nextState != States.INVALID && nextState != currentState) {
					subState = SubState.Exit;
				}
				break;
			case SubState.Exit:
				subState = SubState.Enter;
				// Back restores the state saved by the last forward switch and pushes nothing. For
				// example, Tracking to Settings to Back leaves the stack empty and shows Tracking
				// again.
				if (nextState == States.Back) {
					currentState = stateStack.Pop();
				} else {
					stateStack.Push(currentState);
					currentState = nextState;
				}
				// Clears the request so the same switch does not run again.
				nextState = States.INVALID;
				break;
		}

		// on enter states
		switch (currentState) {
			// Anchors change only on the single Update whose subState is Enter.
			case States.Tracking:
				if (subState == SubState.Enter) {
					DisableAllAnchors();
					NGUITools.SetActive(trackingAnchor, true);
				}
				break;
			case States.Settings:
				if (subState == SubState.Enter) {
					DisableAllAnchors();
					NGUITools.SetActive(settingsAnchor, true);
				}
				break;
			case States.Tutorial:
				if (subState == SubState.Enter) {
					DisableAllAnchors();
					NGUITools.SetActive(tutorialAnchor, true);
				}
				break;
			case States.Credits:
				if (subState == SubState.Enter) {
					DisableAllAnchors();
					NGUITools.SetActive(creditsAnchor, true);
				}
				break;
			case States.Preview:
				if (subState == SubState.Enter) {
					DisableAllAnchors();
					NGUITools.SetActive(previewAnchor, true);
				}
				break;
			// Processing shows no anchor and logs on every Update while it is current.
			// Verification and Posting have no case here.
			case States.Processing:
				Debug.Log ("processing");
				break;
		}

		if (Input.GetKeyDown (KeyCode.Escape)) {
			Debug.Log ("User pressed back");
			// Back is requested only when there is a saved state to return to.
			if (stateStack.Count != 0) {
				nextState = States.Back;
			}
		}
	}
}
